using System;
using UnityEngine;

/// <summary>
/// The ground under the car: the track surface of its centre waypoint (CenterData column 2), or
/// the off-track surface (column 4) once the car is past a track edge. Each surface code (0 Tarmak,
/// 1 SlowRoadSide, 2 SlidyMudRoad, 3 MudRoad, 4 IcyRoad) gives the drag VehicleController uses and
/// the grip of the tyres, a share of the default stiffness set by the upgrades.
/// </summary>
[Serializable]
public class SurfaceManger : MonoBehaviour
{
	public float CurrentDrag;
	public float DefaultForwardFriction;
	public float DefaultSideWaysFriction;
	public bool OffTrack;

	public float[] SurfaceDrag = { 0f, 0.15f, 0.05f, 0.1f, 0.02f };
	public float[] SurfaceGrip = { 1f, 0.9f, 0.6f, 0.8f, 0.4f };

	private ProcessWayPoint processWayPoint;
	private VehicleController vehicleController;

	public virtual void Start()
	{
		processWayPoint = (ProcessWayPoint)GetComponent(typeof(ProcessWayPoint));
		vehicleController = (VehicleController)GetComponent(typeof(VehicleController));
		// Without upgrades (SetUpGrades.GetUpgrades off) the tyres keep the car's own stiffness.
		if (DefaultForwardFriction == 0)
		{
			DefaultForwardFriction = vehicleController.ForwardStiffness;
			DefaultSideWaysFriction = vehicleController.SidewaysStiffness;
		}
	}

	public virtual void Update()
	{
		OffTrack = processWayPoint.OT_ZLocalL < 0 || processWayPoint.OT_ZLocalR < 0;
		int surface = (int)processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2], OffTrack ? 4 : 2];
		CurrentDrag = SurfaceDrag[surface];
		for (int i = 0; i < vehicleController.wheelCOLLIDERS.Length; i++)
		{
			WheelCollider wheel = vehicleController.wheelCOLLIDERS[i];
			WheelFrictionCurve friction = wheel.forwardFriction;
			friction.stiffness = DefaultForwardFriction * SurfaceGrip[surface];
			wheel.forwardFriction = friction;
			friction = wheel.sidewaysFriction;
			friction.stiffness = DefaultSideWaysFriction * SurfaceGrip[surface];
			wheel.sidewaysFriction = friction;
		}
	}
}
