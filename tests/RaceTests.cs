using UnityEngine;
using Xunit;

/// <summary>Race jobs of issue 7: set-up and countdown, driving, nitro, cameras, resets, position, AI.</summary>
public class RaceTests : GameTest
{
	/// <summary>The game's start, then the race level loaded as the menu's race button loads it.</summary>
	static void LoadRace(float seconds = 0.1f)
	{
		Scenes.Start();
		GlobalSettings.isGUI = false;
		Application.LoadLevel("Race_0");
		Run(seconds);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>Through the intro and the 3-2-1 to the start.</summary>
	static void StartRace()
	{
		LoadRace(8.2f);
		Assert.True(GlobalSettings.StartRace);
	}

	static VehicleController Car(int i) { return Get<VehicleController>("/" + i); }

	/// <summary>The physics' part: the car moves at speed m/s along its heading, its wheels turning.</summary>
	static void Drive(VehicleController car, float speed)
	{
		car.rigidbody.velocity = car.transform.forward * speed;
		foreach (WheelCollider w in car.wheelCOLLIDERS) w.rpm = speed * 60 / (2 * Mathf.PI * w.radius);
	}

	[Fact]
	public void Job22_SetUpAndCountdown()
	{
		GlobalSettings.SetRaceLapNo[0] = 2;
		LoadRace(5.5f);
		Assert.Equal("c2", Get<UISprite>("CountDown").spriteName);
		Assert.True(Find("CountDown").activeSelf);
		Assert.False(GlobalSettings.StartRace);
		Assert.Null(GameObject.Find("WayPointsCntr"));
		Assert.Equal(Scenes.RouteWayPoints, Routes.Route_0.WayPointCount);
		Assert.NotEqual(Vector3.zero, Find("PlayerFollow").transform.position);
		Run(2.7f);
		Assert.True(GlobalSettings.StartRace && GlobalSettings.FirstStart);
		Assert.False(Find("CountDown").activeSelf);
		Assert.Equal(2, GlobalSettings.LapAmount);
		Assert.Equal(100f, Car(0).Damage);
		Assert.Equal(600f, Car(0).EngineTorque);
		Assert.Equal("1/2", Text("HUD_Lap"));
	}

	[Fact]
	public void Job23_AccelerateBrakeSteer()
	{
		StartRace();
		VehicleController car = Car(0);
		Drive(car, 12);
		Run(0.2f);
		Assert.Equal(1f, car.AccInput);
		Assert.True(car.wheelCOLLIDERS[2].motorTorque > 0);
		Assert.Equal("1", car.GearDisplay);
		Host.Press(Find("SteerRight"), true);
		Run(0.5f);
		Assert.True(car.wheelCOLLIDERS[0].steerAngle > 5);
		Host.Press(Find("SteerRight"), false);
		Run(1);
		Assert.Equal(0f, car.wheelCOLLIDERS[0].steerAngle);
		Host.Acceleration = new Vector3(-0.5f, 0, 0);
		GlobalSettings.TouchSteer = 1;
		Run(0.1f);
		Assert.True(car.wheelCOLLIDERS[0].steerAngle < -5);
		Drive(car, 25);
		Run(0.1f);
		Assert.Equal("2", car.GearDisplay);
		Host.Press(Find("Brake"), true);
		Run(0.1f);
		Assert.Equal(-1f, car.AccInput);
		Assert.True(car.BrakeLight.activeSelf);
		Assert.Equal(car.brake_max, car.wheelCOLLIDERS[0].brakeTorque);
		Assert.Equal(0f, car.wheelCOLLIDERS[0].motorTorque);
	}

	[Fact]
	public void Job24_Nitro()
	{
		StartRace();
		VehicleController car = Car(0);
		Material gauge = Find("Nitro").GetComponent<Renderer>().material;
		Assert.Equal(0.5f, gauge.mainTextureOffset.x);
		Host.Press(Find("Nitro"), true);
		Run(2);
		Assert.True(car.NitroON);
		Assert.Equal(700f, car.EngineTorque);
		Assert.True(Find("/0/NitroFlameL").activeSelf);
		Assert.InRange(gauge.mainTextureOffset.x, 0.24f, 0.26f);
		Run(2.1f);
		Assert.Equal(600f, car.EngineTorque);
		Host.Press(Find("Nitro"), false);
		Run(6);
		Assert.False(Find("/0/NitroFlameL").activeSelf);
		Assert.InRange(gauge.mainTextureOffset.x, 0.24f, 0.26f);
	}

	[Fact]
	public void Job25_PlayerCameras()
	{
		StartRace();
		Assert.Same(Get<Camera>("PlayerFollow"), GlobalSettings.CameraCurrent);
		Tap("ManagePlayer");
		Assert.Equal(1, PlayerPrefs.GetInt("CameraChoice"));
		Assert.Same(Get<Camera>("/0/CamBonnet"), GlobalSettings.CameraCurrent);
		Assert.False(Get<Camera>("PlayerFollow").enabled);
		Assert.Same(Find("/0/CamBonnet").transform, Find("Track").transform.parent);
		Tap("ManagePlayer");
		Tap("ManagePlayer");
		Run(0.1f);
		Transform overhead = Find("/ManagePlayer/OverHeadCamera").transform;
		Assert.Equal(Car(0).transform.position.y + 10, overhead.position.y, 3);
		Tap("ManagePlayer");
		Assert.Equal(0, GlobalSettings.CameraChoice);
		Run(0.5f);
		Transform follow = Find("PlayerFollow").transform;
		Assert.True((follow.position - Car(0).transform.position).magnitude < 4);
		Assert.True((follow.forward - Find("SkyCamera").transform.forward).magnitude < 0.1f);
	}

	[Fact]
	public void Job30_ResetWhenWrongWay()
	{
		StartRace();
		VehicleController car = Car(0);
		Scenes.PlaceCar(car.gameObject, 3.5f);
		car.transform.rotation = Quaternion.Euler(0, Scenes.RouteHeading(3.5f) + 180, 0);
		Run(1);
		Assert.True(Find("Reset_Vehicle").activeSelf);
		Assert.Equal("! Wrong Direction !", Text("Reset_Vehicle/Reason"));
		Assert.Equal("3", Text("Reset_Vehicle/Count"));
		Run(2.2f);
		Assert.Equal(Scenes.OnRoute(3).x, car.transform.position.x, 1);
		Assert.Equal(Scenes.RouteHeading(3.5f), car.transform.eulerAngles.y, 0);
		Assert.Equal(17, car.gameObject.layer);
		Run(1.5f);
		Assert.False(Find("Reset_Vehicle").activeSelf);
		Assert.Equal(9, car.gameObject.layer);
	}

	[Fact]
	public void Job31_RacePosition()
	{
		LoadRace(1);
		Assert.Equal("-/-", Text("HUD_RacePos"));
		Run(7.2f);
		Assert.Equal("1/4", Text("HUD_RacePos"));
		Scenes.PlaceCar(Car(3).gameObject, 1);
		Scenes.PlaceCar(Car(2).gameObject, 0.5f);
		Run(0.1f);
		Assert.Equal("3/4", Text("HUD_RacePos"));
		Scenes.PlaceCar(Car(0).gameObject, 0.7f);
		Run(0.1f);
		Assert.Equal("2/4", Text("HUD_RacePos"));
		Assert.Equal("", Text("HUD_RacePosT"));
	}

	[Fact]
	public void Job40_AIOpponents()
	{
		PlayerPrefs.SetInt("LevelDifficulty", 2);
		StartRace();
		VehicleController ai = Car(1);
		Assert.Equal(140f, ai.brake_max);
		Assert.Equal(750 + 40f, Car(2).EngineTorque);
		Assert.False(Get<AI_Driver>("/0").enabled);
		Run(0.1f);
		Assert.Equal(1f, ai.AccInput);
		Assert.True(ai.wheelCOLLIDERS[0].motorTorque > 0);
		Scenes.PlaceCar(ai.gameObject, 5);
		ai.transform.Rotate(new Vector3(0, 30, 0));
		Run(0.1f);
		Assert.Equal(-15f, ai.wheelCOLLIDERS[0].steerAngle);
		ai.transform.Rotate(new Vector3(0, -60, 0));
		Run(0.1f);
		Assert.Equal(15f, ai.wheelCOLLIDERS[0].steerAngle);
		Drive(ai, 40);
		Run(0.1f);
		Assert.Equal(-1f, ai.AccInput);
	}

	[Fact]
	public void SingleLapCheatFinishesAfterOneLap()
	{
		GlobalSettings.SingleLap = 1;
		StartRace();
		GameObject car = Car(0).gameObject;
		LapManager laps = car.GetComponent<LapManager>();
		foreach (float wp in new[] { 0.5f, 5, 9, 15.5f })
		{
			Scenes.PlaceCar(car, wp);
			Run(0.1f);
		}
		Assert.Equal(1, laps.CurrentLap);
		Assert.False(GlobalSettings.FinishRace);
		Scenes.PlaceCar(car, 0.5f);
		Run(0.1f);
		Assert.Equal(2, laps.CurrentLap);
		Assert.True(GlobalSettings.FinishRace);
		Assert.True(laps.FastestLap > 0);
	}

	[Fact]
	public void OffRouteResetSkipsGroundlessWaypoints()
	{
		StartRace();
		VehicleController car = Car(0);
		Scenes.PlaceCar(car.gameObject, 8.5f, -20);
		Run(0.5f);
		Assert.Equal("! Wrong Route !", Text("Reset_Vehicle/Reason"));
		Assert.True(car.GetComponent<SurfaceManger>().OffTrack);
		Run(3);
		Assert.Equal(Scenes.OnRoute(7).z, car.transform.position.z, 1);
		Assert.Equal(7, car.GetComponent<ProcessWayPoint>().cdID[2]);
		Assert.False(car.GetComponent<SurfaceManger>().OffTrack);
	}

	[Fact]
	public void HudFillsTheRaceScreensAndFadesBackIn()
	{
		LoadRace();
		GlobalSettings settings = Get<GlobalSettings>("GlobalSettings");
		Assert.False(Find("PauseScreen").activeInHierarchy);
		Assert.True(settings.PauseComponents.length > 0);
		Assert.Equal("0", ((GameObject)settings.RaceEndComponents[0]).name);
		Assert.Equal(0f, Get<UILabel>("Reset_Vehicle/Reason").alpha);
		Get<vehicleHUD>("ManagePlayer").InGameFade(0, 0.2f);
		Assert.Equal(0.2f, Get<UILabel>("HUD_Lap").alpha, 3);
		GlobalSettings.InFade = true;
		Run(0.5f);
		Assert.False(GlobalSettings.InFade);
		Assert.Equal(1f, Get<UILabel>("HUD_Lap").alpha);
	}
}
