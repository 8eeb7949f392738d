// Race scene, core part (issue 7): the looped route (Route_0/Route_1 with their waypoint groups and a
// death zone), the cars ("0" = player, "1".."3" = rivals) with their parts, "ManagePlayer" with its
// managers and cameras, the intro camera path, the HUD and the music (JOBS #41).
using System;
using UnityEngine;

public static partial class Scenes
{
	// The route: a circle of RouteRadius round the origin, driven clockwise (seen from above),
	// RouteWayPoints centre waypoints, track edges RouteHalfWidth either side.
	public const int RouteWayPoints = 16;
	public const float RouteRadius = 50, RouteHalfWidth = 6;

	/// <summary>The heading (yaw) of the route at a waypoint number (fractions between waypoints).</summary>
	public static float RouteHeading(float waypoint) { return waypoint * 360f / RouteWayPoints; }

	/// <summary>A point of the route at a waypoint number, side metres to the right of the centre line.</summary>
	public static Vector3 OnRoute(float waypoint, float side = 0, float y = 0)
	{
		float a = RouteHeading(waypoint) * Mathf.Deg2Rad, r = RouteRadius - side;
		return new Vector3(-r * Mathf.Cos(a), y, r * Mathf.Sin(a));
	}

	/// <summary>Puts a car on the route at a waypoint number, facing along it.</summary>
	public static void PlaceCar(GameObject car, float waypoint, float side = 0)
	{
		car.transform.position = OnRoute(waypoint, side, 0.3f);
		car.transform.rotation = Quaternion.Euler(0, RouteHeading(waypoint), 0);
	}

	static partial void RaceCore(int level)
	{
		Obj("SoundTracks", null, typeof(ManageSoundTracks));
		GameObject routes = Obj("RoutesGroup", null, typeof(Routes));
		Route("Route_0", routes, 0);
		Route("Route_1", routes, 1.5f);

		GameObject hud = Obj("InGame");
		Button("Brake", hud, typeof(PlayerBrake));
		Button("SteerLeft", hud, typeof(UIImageButton), typeof(SteerLeft));
		Button("SteerRight", hud, typeof(UIImageButton), typeof(SteerRight));
		UISprite count = Sprite("CountDown", hud, "c3"), countBG = Sprite("CountDownBG", hud, "countBG");
		foreach (string l in new[] { "HUD_RacePos", "HUD_RacePosT", "HUD_AirTime", "HUD_PowerSlide", "HUD_Collect", "HUD_Points", "HUD_Lap", "HUD_Gear" })
			Label(l, hud);
		foreach (string s in new[] { "HUD_AirTimeIcon", "HUD_PowerSideIcon", "HUD_CollectIcon" })
			Sprite(s, hud, s);
		Sprite("PauseButton", null, "Pause");
		GameObject reset = Button("Reset_Vehicle", null, typeof(ResetVehicle));
		Label("Reason", reset);
		Label("Count", reset);

		Obj("SkyCamera", null, typeof(Camera));
		GameObject follow = Obj("PlayerFollow", null, typeof(Camera), typeof(FollowVehicleCamera), typeof(RenderSkyBox));
		follow.GetComponent<RenderSkyBox>().skyCam = Host.Find("SkyCamera").GetComponent<Camera>();
		GameObject intro = Obj("CamRaceStart");
		for (int i = 0; i < 4; i++)
			Obj(i.ToString(), intro).transform.position = OnRoute(-3 + i, -12 + 3 * i, 8 - 2 * i);

		GameObject player = Obj("ManagePlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource),
			typeof(RaceManager), typeof(InGameVehicleArray), typeof(cv), typeof(vehicleHUD), typeof(ManagePlayerCameras),
			typeof(SetUpGrades), typeof(PlayerSteering), typeof(ExtraPoints));
		RaceManager race = player.GetComponent<RaceManager>();
		race.CountDown = count.gameObject;
		race.CountDownBG = countBG.gameObject;
		player.GetComponent<SetUpGrades>().GetUpgrades = true;
		Obj("OverHeadCamera", player, typeof(Camera), typeof(OverHeadCamera)).GetComponent<Camera>().enabled = false;
		Obj("Penumbra", player, typeof(Camera));
		Obj("Track", player, typeof(Camera));
		// The nitro button after ManagePlayer: SetUpGrades starts before it reads the player's torque.
		Button("Nitro", hud, typeof(Renderer), typeof(Accelerator));

		// The grid: the player in front on the left, the rivals staggered behind.
		for (int i = 0; i < 4; i++)
			PlaceCar(Car(i.ToString()), -0.1f - 0.2f * i, i % 2 == 0 ? -2 : 2);
	}

	/// <summary>A route: centre, AI and edge waypoints round the circle (the AI line side metres
	/// right of the centre), and a groundless death zone on the outside of waypoints 8 and 9.</summary>
	static void Route(string name, GameObject routes, float side)
	{
		GameObject route = Obj(name, routes, typeof(BuildSplineData));
		GameObject cntr = Obj("WayPointsCntr", route), ai = Obj("WayPointsAI", route);
		GameObject left = Obj("WayPointsOT_L", route), right = Obj("WayPointsOT_R", route);
		for (int i = 0; i < RouteWayPoints; i++)
		{
			Quaternion heading = Quaternion.Euler(0, RouteHeading(i + 0.5f), 0);
			GameObject c = Obj(i.ToString(), cntr, typeof(WayPointData));
			c.transform.position = OnRoute(i);
			c.transform.rotation = heading;
			GameObject a = Obj(i.ToString(), ai, typeof(AISpeed));
			a.transform.position = OnRoute(i, side);
			a.transform.rotation = heading;
			Obj(i.ToString(), left).transform.position = OnRoute(i, -RouteHalfWidth);
			Obj(i.ToString(), right).transform.position = OnRoute(i, RouteHalfWidth);
		}
		GameObject zone = Obj("WayPointsD_L", cntr.transform.Find("8").gameObject, typeof(DeathSplineSettings));
		DeathSplineSettings death = zone.GetComponent<DeathSplineSettings>();
		death.DeathDistance = 2;
		death.CheckDirection = CheckDir.Vertical;
		death.IsGroundLess = true;
		death.BackOnTrackValue = 3;
		for (int i = 0; i < 2; i++)
		{
			Transform p = Obj(i.ToString(), zone).transform;
			p.position = OnRoute(8 + i, -RouteHalfWidth - 4);
			p.rotation = Quaternion.Euler(0, RouteHeading(8 + i), 0);
		}
	}

	/// <summary>A car with its parts: wheels (mesh, collider, physics, suspension), cameras, shadow,
	/// brake light, supercharger, nitro flames and the driving scripts.</summary>
	static GameObject Car(string name)
	{
		GameObject car = Obj(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource),
			typeof(VehicleController), typeof(ProcessWayPoint), typeof(LapManager), typeof(SurfaceManger), typeof(AntiRollF),
			typeof(AntiRollR), typeof(AI_Driver), typeof(AI_Upgrades), typeof(ManageNitroEffects), typeof(GetDamage));
		VehicleController vc = car.GetComponent<VehicleController>();
		car.GetComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		Obj("CheckDir", car);
		Obj("CamBonnet", car, typeof(Camera)).GetComponent<Camera>().enabled = false;
		Obj("CamwheelLeft", car, typeof(Camera)).GetComponent<Camera>().enabled = false;
		vc.penumbra = Mesh("Penumbra", car, new Vector3(1, 0.1f, 2));
		vc.penumbra.AddComponent(typeof(Renderer));
		vc.BrakeLight = Obj("BrakeLight", car);
		Obj("SuperCharger", car);
		car.GetComponent<ManageNitroEffects>().NitroFlames = new[] { Obj("NitroFlameL", car), Obj("NitroFlameR", car) };
		string[] wheel = { "FL", "FR", "RL", "RR" };
		vc.wheelOBJ = new GameObject[4];
		vc.wheelCOLLIDERS = new WheelCollider[4];
		vc.wheelPhysics = new GameObject[4];
		vc.SuspensionNode = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			Vector3 at = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f);
			vc.wheelOBJ[i] = Mesh("Wheel" + wheel[i], car, new Vector3(0.34f, 0.34f, 0.34f));
			vc.wheelCOLLIDERS[i] = Obj("WheelCol" + wheel[i], car, typeof(WheelCollider), typeof(WheelSkidmarks)).GetComponent<WheelCollider>();
			vc.wheelPhysics[i] = Obj("WheelPhysics" + wheel[i], car);
			vc.SuspensionNode[i] = Obj("Suspension" + wheel[i], car);
			foreach (GameObject part in new[] { vc.wheelOBJ[i], vc.wheelCOLLIDERS[i].gameObject, vc.wheelPhysics[i], vc.SuspensionNode[i] })
				part.transform.localPosition = at;
		}
		vc.GearRatio = new[] { 4f, 2.8f, 2f, 1.5f };
		vc.ShiftRPM = new[] { 2500, 3000, 3500, 4000 };
		return car;
	}

	/// <summary>A part with a placeholder mesh of the given half size.</summary>
	static GameObject Mesh(string name, GameObject parent, Vector3 extents)
	{
		GameObject go = Obj(name, parent, typeof(MeshFilter));
		go.GetComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds { extents = extents } };
		return go;
	}
}
