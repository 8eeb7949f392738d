using System;
using UnityEngine;

/// <summary>
/// Drives a car along its route's AI line (BuildSplineData.VectorData column 0): steers toward the
/// line a little ahead, holds the recorded speed of its AI waypoint for its vehicle (SpeedData), uses
/// nitro where the route says so (NitroDataAI), pulls out to pass a car close ahead (TargetName is
/// that car's PlayerID), is held back (RubberBand) while it leads the player by more than
/// RubberBandLead waypoints, and puts itself back on the route after ResetDelay seconds in a reset
/// state (stuck, wrong way, off the route or rolled). Off on the player car until the finish.
/// </summary>
[Serializable]
public class AI_Driver : MonoBehaviour
{
	public bool RubberBand;
	public string TargetName;

	public float LookAhead = 8;
	public float PassOffset = 3;
	public int RubberBandLead = 4;
	public float ResetDelay = 2;

	private VehicleController vehicleController;
	private ProcessWayPoint processWayPoint;
	private LapManager lapManager;
	private InGameVehicleArray inGameVehicleArray;
	private float resetTimer;
	private float defaultTorque;

	public virtual void Start()
	{
		vehicleController = (VehicleController)GetComponent(typeof(VehicleController));
		processWayPoint = (ProcessWayPoint)GetComponent(typeof(ProcessWayPoint));
		lapManager = (LapManager)GetComponent(typeof(LapManager));
		inGameVehicleArray = (InGameVehicleArray)FindObjectOfType(typeof(InGameVehicleArray));
	}

	public virtual void Update()
	{
		if (!GlobalSettings.StartRace || GlobalSettings.Replay || vehicleController.isDead)
			return;
		BuildSplineData route = processWayPoint.buildSplineData;
		int count = route.WayPointCount;
		int wp = processWayPoint.cdID[3];
		Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);
		// The point to aim at: the next AI waypoint, or the one after once that is close.
		int next = (wp + 1) % count;
		if ((ProcessWayPoint.Flat(route.VectorData[next, 0]) - pos).magnitude < LookAhead)
			next = (next + 1) % count;
		Vector3 aim = ProcessWayPoint.Flat(route.VectorData[next, 0]);
		Vector3 dir = (aim - ProcessWayPoint.Flat(route.VectorData[(next + count - 1) % count, 0])).normalized;
		aim += new Vector3(dir.z, 0, -dir.x) * Overtake();
		Vector3 to = aim - pos;
		float heading = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
		vehicleController.steerAngle = Mathf.Clamp(Mathf.DeltaAngle(transform.eulerAngles.y, heading), -15, 15);
		// Throttle to the recorded speed of this waypoint; brake when well above it.
		float speed = route.SpeedData[wp, vehicleController.vehicleID];
		vehicleController.AccInput = vehicleController.MPH < speed ? 1 : vehicleController.MPH > speed + 5 ? -1 : 0;
		vehicleController.BrakeLight.SetActive(vehicleController.AccInput < 0);
		Nitro(route.NitroDataAI[wp, vehicleController.vehicleID]);
		RubberBand = Lead() > RubberBandLead;
		if (vehicleController.Reset || vehicleController.isStuck)
		{
			resetTimer += Time.deltaTime;
			if (resetTimer > ResetDelay)
			{
				if (processWayPoint.DeathSplinesData[processWayPoint.cdID[2], 0, 6] > 0 || processWayPoint.DeathSplinesData[processWayPoint.cdID[2], 1, 6] > 0)
					processWayPoint.SetSafeWayPoint();
				vehicleController.ResetAngle = processWayPoint.resetAngle();
				vehicleController.ResetPos = processWayPoint.resetPos();
				vehicleController.ResetCar = true;
				resetTimer = 0;
			}
		}
		else
			resetTimer = 0;
	}

	/// <summary>The side offset from the AI line: to pass the nearest car close ahead on the side
	/// away from it (TargetName), or 0.</summary>
	private float Overtake()
	{
		TargetName = string.Empty;
		float nearest = float.MaxValue;
		float offset = 0;
		for (int i = 0; i < inGameVehicleArray.Vehicles.length; i++)
		{
			GameObject car = (GameObject)inGameVehicleArray.Vehicles[i];
			if (car == gameObject)
				continue;
			Vector3 rel = transform.InverseTransformPoint(car.transform.position);
			ProcessWayPoint other = (ProcessWayPoint)car.GetComponent(typeof(ProcessWayPoint));
			if (rel.z > 0 && rel.z < 15 && rel.z < nearest && Mathf.Abs(other.OT_ZLocalC - processWayPoint.OT_ZLocalC) < 2.5f)
			{
				nearest = rel.z;
				TargetName = ((VehicleController)car.GetComponent(typeof(VehicleController))).PlayerID.ToString();
				offset = other.OT_ZLocalC > processWayPoint.OT_ZLocalC ? -PassOffset : PassOffset;
			}
		}
		return offset;
	}

	private void Nitro(bool on)
	{
		if (on && !vehicleController.NitroON)
		{
			defaultTorque = vehicleController.EngineTorque;
			vehicleController.EngineTorque += vehicleController.TorqueBoost;
		}
		else if (!on && vehicleController.NitroON)
			vehicleController.EngineTorque = defaultTorque;
		vehicleController.NitroON = on;
	}

	/// <summary>How many waypoints this car is ahead of the player car.</summary>
	private int Lead()
	{
		GameObject player = (GameObject)inGameVehicleArray.Vehicles[0];
		if (player == gameObject)
			return 0;
		int count = processWayPoint.buildSplineData.WayPointCount;
		LapManager playerLap = (LapManager)player.GetComponent(typeof(LapManager));
		ProcessWayPoint playerWay = (ProcessWayPoint)player.GetComponent(typeof(ProcessWayPoint));
		return (lapManager.CurrentLap - playerLap.CurrentLap) * count + processWayPoint.cdID[2] - playerWay.cdID[2];
	}
}
