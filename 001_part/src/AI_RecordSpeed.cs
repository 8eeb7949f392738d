/*
 * Records per-waypoint target speeds for the first vehicle in the in-game vehicle array, but only
 * when RecordAI_0 is set. Awake raises the global recording flag and finds the AI and OT waypoint
 * groups of both routes. Start takes the vehicle's controller, waypoint and lap components and the
 * spline data for the selected route. It also destroys the other route's groups. Update writes
 * speeds into the spline data when the vehicle strays, and copies them onto the route's AISpeed
 * components whenever a new fastest lap is set.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class AI_RecordSpeed : MonoBehaviour
{
	private BuildSplineData buildSplineData;

	public selectRoute SelectRoute;

	public SetVehicle setVehicle;

	[HideInInspector]
	public bool Reset;

	private InGameVehicleArray inGameVehicleArray;

	private VehicleController vehicleController;

	private ProcessWayPoint processWayPoint;

	private LapManager lapManager;

	private int changewaypoint;

	private bool LapCheck;

	private float Fastlapcheck;

	private int WriteToId;

	public bool RecordAI_0;

	public bool FollowAI_0;

	public bool ManualInputs;

	private GameObject wayPoints;

	private GameObject AI_0;

	private GameObject AIwaypoint_0;

	private GameObject AIwaypoint_1;

	private GameObject WayPointsOT_L_0;

	private GameObject WayPointsOT_L_1;

	private GameObject WayPointsOT_R_0;

	private GameObject WayPointsOT_R_1;

	public virtual void Awake()
	{
		// Without recording the component removes itself at once, so Start and Update never run
		// for it.
		if (!RecordAI_0)
		{
			Object.DestroyImmediate(this);
			return;
		}
		GlobalSettings.Record_AI = true;
		AIwaypoint_0 = GameObject.Find("/RoutesGroup/Route_0/WayPointsAI");
		AIwaypoint_1 = GameObject.Find("/RoutesGroup/Route_1/WayPointsAI");
		WayPointsOT_L_0 = GameObject.Find("/RoutesGroup/Route_0/WayPointsOT_L");
		WayPointsOT_L_1 = GameObject.Find("/RoutesGroup/Route_1/WayPointsOT_L");
		WayPointsOT_R_0 = GameObject.Find("/RoutesGroup/Route_0/WayPointsOT_R");
		WayPointsOT_R_1 = GameObject.Find("/RoutesGroup/Route_1/WayPointsOT_R");
	}

	public virtual void Start()
	{
		if (Object.FindObjectOfType(typeof(InGameVehicleArray)))
		{
			inGameVehicleArray = (InGameVehicleArray)Object.FindObjectOfType(typeof(InGameVehicleArray));
		}
		// The array element is an untyped object, so it is coerced to GameObject when it is not
		// one already.
		object firstVehicle = inGameVehicleArray.Vehicles[0];
		if (!(firstVehicle is GameObject))
		{
			firstVehicle = RuntimeServices.Coerce(firstVehicle, typeof(GameObject));
		}
		AI_0 = (GameObject)firstVehicle;
		vehicleController = (VehicleController)AI_0.transform.GetComponent(typeof(VehicleController));
		processWayPoint = (ProcessWayPoint)AI_0.GetComponent(typeof(ProcessWayPoint));
		lapManager = (LapManager)AI_0.GetComponent(typeof(LapManager));
		buildSplineData = GlobalFunctions.SetRoute((int)SelectRoute);
		// If SelectRoute matches neither case, routeName stays null and the lookup below searches
		// "/WayPointsAI".
		string routeName = null;
		if (SelectRoute == selectRoute.Route_0)
		{
			routeName = "Route_0";
			Object.Destroy(AIwaypoint_1);
			Object.Destroy(WayPointsOT_R_1);
			Object.Destroy(WayPointsOT_L_1);
		}
		if (SelectRoute == selectRoute.Route_1)
		{
			routeName = "Route_1";
			Object.Destroy(AIwaypoint_0);
			Object.Destroy(WayPointsOT_R_0);
			Object.Destroy(WayPointsOT_L_0);
		}
		wayPoints = GameObject.Find(routeName + "/WayPointsAI");
		if (wayPoints == null)
		{
			Debug.LogError("Please check WayPoints... Edit on Play as true.");
			// Removing the component stops Update from dereferencing a missing waypoint group.
			Object.DestroyImmediate(this);
		}
	}

	public virtual void Update()
	{
		GameObject waypoint = null;
		AISpeed aiSpeed = null;
		if (!RecordAI_0)
		{
			return;
		}
		// Nothing is recorded on the first lap until the vehicle's waypoint index cdID[2] reaches
		// 6.
		if (lapManager.CurrentLap == 1 && processWayPoint.cdID[2] < 6)
		{
			return;
		}
		// Runs at most once per waypoint change, because changewaypoint remembers the last index
		// seen.
		if (!ManualInputs && processWayPoint.cdID[2] != changewaypoint)
		{
			changewaypoint = processWayPoint.cdID[2];
			// A write happens when either lateral offset is below -2. This class only ever sets
			// Reset, so after the first write no more happen unless other code clears it.
			if ((processWayPoint.OT_ZLocalL < -2 || !(processWayPoint.OT_ZLocalR >= -2)) && !Reset)
			{
				Reset = true;
				// This targets the waypoint two behind cdID[3]. Negative results wrap to the route
				// end: cdID[3]=1 gives -1, which maps to LastWayPoint.
				WriteToId = processWayPoint.cdID[3] - 2;
				if (WriteToId == -1)
				{
					WriteToId = buildSplineData.LastWayPoint;
				}
				if (WriteToId == -2)
				{
					WriteToId = buildSplineData.LastWayPoint - 1;
				}
				// The speed stored is 3 MPH under the current speed but never below 30. For
				// example, 50 MPH stores 47 and 25 MPH stores 30.
				buildSplineData.SpeedData[WriteToId, vehicleController.vehicleID] = Mathf.Max(vehicleController.MPH - 3, 30f);
				// The same speed is written three waypoints back. Here -3 can occur, so it also
				// wraps: cdID[3]=1 gives -2, which maps to LastWayPoint - 1.
				WriteToId = processWayPoint.cdID[3] - 3;
				if (WriteToId == -1)
				{
					WriteToId = buildSplineData.LastWayPoint;
				}
				if (WriteToId == -2)
				{
					WriteToId = buildSplineData.LastWayPoint - 1;
				}
				if (WriteToId == -3)
				{
					WriteToId = buildSplineData.LastWayPoint - 2;
				}
				buildSplineData.SpeedData[WriteToId, vehicleController.vehicleID] = Mathf.Max(vehicleController.MPH - 3, 30f);
			}
		}
		if (lapManager.NewFastLap)
		{
			print("new fast lap");
			Fastlapcheck = lapManager.FastestLap;
			if (!ManualInputs)
			{
				// Child i of the WayPointsAI group is assumed to match spline index i, and there
				// must be at least WayPointCount children.
				for (int i = 0; i < buildSplineData.WayPointCount; i++)
				{
					waypoint = wayPoints.transform.GetChild(i).gameObject;
					aiSpeed = (AISpeed)waypoint.GetComponent(typeof(AISpeed));
					aiSpeed.Speed[vehicleController.vehicleID] = Mathf.Floor(buildSplineData.SpeedData[i, vehicleController.vehicleID]);
				}
			}
		}
		// The flag is cleared every frame, so each new fast lap triggers the copy only once.
		lapManager.NewFastLap = false;
	}

	public virtual IEnumerator Waitframes()
	{
		yield return 4;
	}
}
