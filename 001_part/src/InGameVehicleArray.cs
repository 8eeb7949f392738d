using System;
using UnityEngine;

/// <summary>
/// The race cars of the scene: the root objects "0" (the player) to "3" (rivals), in Vehicles by that
/// number; a rival whose RaceManager.Competitors entry is off is taken out. Each car gets its
/// PlayerID (its place in Vehicles), vehicleID (the player's VehicleChoice, a rival's
/// RaceManager.VehicleType), PlayerCar, its route (RaceManager.DefaultRoute), and its AI driver
/// switched off on the player car. Filled in Awake, because every consumer reads it in Start; the
/// camera of the player's CameraChoice becomes GlobalSettings.CameraCurrent. While AI speeds are
/// recorded (AI_RecordSpeed), car 0 is not the player's (VehicleController): its AI driver drives it.
/// </summary>
[Serializable]
public class InGameVehicleArray : MonoBehaviour
{
	public UnityScript.Lang.Array Vehicles = new UnityScript.Lang.Array();
	private static readonly string[] CameraPaths = { "PlayerFollow", "/0/CamBonnet", "/0/CamwheelLeft", "/ManagePlayer/OverHeadCamera" };

	public virtual void Awake()
	{
		RaceManager raceManager = (RaceManager)FindObjectOfType(typeof(RaceManager));
		for (int i = 0; i < 4; i++)
		{
			GameObject car = GameObject.Find("/" + i);
			if (!car)
				continue;
			if (i > 0 && !raceManager.Competitors[i - 1])
			{
				DestroyImmediate(car);
				continue;
			}
			VehicleController vehicleController = (VehicleController)car.GetComponent(typeof(VehicleController));
			vehicleController.PlayerID = Vehicles.length;
			vehicleController.PlayerCar = i == 0;
			vehicleController.vehicleID = i == 0 ? GlobalSettings.VehicleChoice : raceManager.VehicleType[i - 1];
			((ProcessWayPoint)car.GetComponent(typeof(ProcessWayPoint))).Route = raceManager.DefaultRoute[i];
			((AI_Driver)car.GetComponent(typeof(AI_Driver))).enabled = i > 0;
			Vehicles.Add(car);
		}
		GlobalSettings.CameraCurrent = (Camera)GameObject.Find(CameraPaths[GlobalSettings.CameraChoice]).GetComponent(typeof(Camera));
	}

	public virtual void Start()
	{
		if (GlobalSettings.Record_AI)
			((AI_Driver)((GameObject)Vehicles[0]).GetComponent(typeof(AI_Driver))).enabled = true;
	}
}
