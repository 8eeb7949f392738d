/*
 * Runs the race level in frame steps and checks what the player sees and drives. LoadRace starts
 * the game, lets an optional setup change the loaded state, loads Race_0 and advances the given
 * seconds. StartRace goes on to 8.2 s, past the countdown, and Drive then steers in 0.04 s frames
 * by tilting towards the route. The tests read and write GlobalSettings statics and PlayerPrefs,
 * so values meant for the race must be set before LoadRace or inside its setup. Results are read
 * back from HUD labels, car components and those statics.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Race jobs of issue 7: set-up and countdown, driving, nitro, cameras, resets, position, AI.</summary>
public class RaceTests : GameTest
{
	/// <summary>The game's start (setup then runs, as if saved), then the race level loaded as the menu's race button loads it.</summary>
	static void LoadRace(float seconds = 0.1f, System.Action setup = null)
	{
		Scenes.Start();
		// Runs after Scenes.Start, so what it sets replaces what the start loaded before the race
		// level reads it.
		if (setup != null) setup();
		// Cleared before LoadLevel, so any code of the level that reads the flag while loading
		// sees false.
		GlobalSettings.isGUI = false;
		Application.LoadLevel("Race_0");
		Run(seconds);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>Through the intro and the 3-2-1 to the start.</summary>
	static void StartRace(System.Action setup = null)
	{
		// 8.2 s reaches the start: Job22 shows the countdown still on c2 at 5.5 s and the race
		// started 2.7 s later.
		LoadRace(8.2f, setup);
		Assert.True(GlobalSettings.StartRace);
	}

	/// <summary>
	/// Cars are root objects named by grid index: "/0" is the player and "/1" to "/3" are the
	/// opponents.
	/// </summary>
	static VehicleController Car(int i) { return Get<VehicleController>("/" + i); }

	/// <summary>What a player does: tilts towards the route two waypoints ahead, holds the brake above mph.</summary>
	static void Drive(float seconds, float mph = 55)
	{
		VehicleController car = Car(0);
		// Selects the steering mode that reads the x tilt of Host.Acceleration, because the loop
		// below steers only through that tilt.
		GlobalSettings.TouchSteer = 1;
		for (float t = 0; t < seconds; t += 0.04f)
		{
			// Aims at the route point two waypoints past the car's cdID[2] waypoint, so the target
			// stays ahead while the car moves.
			Vector3 aim = Scenes.OnRoute(car.GetComponent<ProcessWayPoint>().cdID[2] + 2) - car.transform.position;
			// Atan2(x, z) measures the bearing from +z towards +x, as eulerAngles.y does, so
			// DeltaAngle gives the signed turn in -180..180 degrees.
			float turn = Mathf.DeltaAngle(car.transform.eulerAngles.y, Mathf.Atan2(aim.x, aim.z) * Mathf.Rad2Deg);
			// A turn of 12° gives a tilt of 0.2. Any turn past 30° either way is held at ±0.5, so
			// 45° gives 0.75 and is clamped to 0.5.
			Host.Acceleration = new Vector3(Mathf.Clamp(turn / 60, -0.5f, 0.5f), 0, 0);
			// The brake is held only while the car is above mph and is let go below it, so speed
			// hovers near mph. The car accelerates on its own once the race starts, as Job23 sees
			// AccInput 1 without any input.
			Host.Press(Find("Brake"), car.MPH > mph);
			Run(0.04f);
		}
	}

	[Fact]
	public void Job22_SetUpAndCountdown()
	{
		GlobalSettings.SetRaceLapNo[0] = 2;
		// At 5.5 s the countdown sprite is c2 and the race has not begun.
		LoadRace(5.5f);
		Assert.Equal("c2", Get<UISprite>("CountDown").spriteName);
		Assert.True(Find("CountDown").activeSelf);
		Assert.False(GlobalSettings.StartRace);
		// After set-up the container object can no longer be found, and Routes.Route_0 holds as
		// many waypoints as the route that Scenes built.
		Assert.Null(GameObject.Find("WayPointsCntr"));
		Assert.Equal(Scenes.RouteWayPoints, Routes.Route_0.WayPointCount);
		Assert.NotEqual(Vector3.zero, Find("PlayerFollow").transform.position);
		Run(2.7f);
		Assert.True(GlobalSettings.StartRace && GlobalSettings.FirstStart);
		Assert.False(Find("CountDown").activeSelf);
		// The lap count written to SetRaceLapNo[0] before the load becomes LapAmount and is shown
		// as lap 1 of 2.
		Assert.Equal(2, GlobalSettings.LapAmount);
		// Without upgrades the player's car starts at 100 damage and 600 torque. Job24 shows the
		// motor upgrade raising the torque to 700.
		Assert.Equal(100f, Car(0).Damage);
		Assert.Equal(600f, Car(0).EngineTorque);
		Assert.Equal("1/2", Text("HUD_Lap"));
	}

	[Fact]
	public void Job23_AccelerateBrakeSteer()
	{
		StartRace();
		VehicleController car = Car(0);
		Vector3 grid = car.transform.position;
		Run(1);
		Assert.Equal(1f, car.AccInput);
		// One second after the start, with no pedal pressed, the car is already over 15 MPH and
		// more than 3 units from the grid.
		Assert.True(car.MPH > 15 && (car.transform.position - grid).magnitude > 3);
		Assert.Equal("1", Text("HUD_Gear"));
		float heading = car.transform.eulerAngles.y;
		Host.Press(Find("SteerRight"), true);
		Run(0.3f);
		Assert.True(car.wheelCOLLIDERS[0].steerAngle > 5 && Mathf.DeltaAngle(heading, car.transform.eulerAngles.y) > 5);
		Host.Press(Find("SteerRight"), false);
		// Sixteen seconds of driving at about 55 MPH complete the first lap, so the label reads
		// lap 2 of 3 and no reset has happened on the way.
		Drive(16);
		Assert.Equal("2/3", Text("HUD_Lap"));
		Assert.False(car.Reset);
		Host.Acceleration = new Vector3(-0.5f, 0, 0);
		Host.Press(Find("Brake"), true);
		Run(0.1f);
		Assert.True(car.wheelCOLLIDERS[0].steerAngle < -5);
		Assert.True(car.BrakeLight.activeSelf);
		Assert.Equal(car.brake_max, car.wheelCOLLIDERS[0].brakeTorque);
		Assert.Equal(0f, car.wheelCOLLIDERS[0].motorTorque);
		// Ten seconds of braking bring the car to a full stop and the gearbox to neutral.
		Run(10);
		Assert.Equal(0f, car.rigidbody.velocity.magnitude);
		Assert.Equal("N", Text("HUD_Gear"));
	}

	[Fact]
	public void Job24_NitroWithTheMotorUpgrade()
	{
		StartRace(() =>
		{
			// Sets two entries of vehicle 0's upgrade group 4 and applies them through
			// UpgradePrefs. The torque asserts below show this as the motor step, from 600 to 700.
			GlobalSettings.UpgradeStatus[0][4][2] = GlobalSettings.UpgradeStatus[0][4][3] = 1;
			Get<GlobalSettings>("GlobalSettings").UpgradePrefs("upgrades", false);
		});
		VehicleController car = Car(0);
		Material gauge = Find("Nitro").GetComponent<Renderer>().material;
		// A full gauge sits at texture offset 0.5. Two seconds of nitro move it to about 0.25
		// while the torque rises by 100, to 800.
		Assert.Equal(0.5f, gauge.mainTextureOffset.x);
		Assert.Equal(700f, car.EngineTorque);
		Host.Press(Find("Nitro"), true);
		Drive(2);
		Assert.True(car.NitroON);
		Assert.Equal(800f, car.EngineTorque);
		Assert.True(Find("/0/NitroFlameL").activeSelf);
		Assert.InRange(gauge.mainTextureOffset.x, 0.24f, 0.26f);
		Drive(2.1f);
		// After 4.1 s of holding the button the torque is back at 700. After release and 6 more
		// seconds the flames are off and the gauge still reads about 0.25, so it does not refill
		// in that time.
		Assert.Equal(700f, car.EngineTorque);
		Host.Press(Find("Nitro"), false);
		Drive(6);
		Assert.False(Find("/0/NitroFlameL").activeSelf);
		Assert.InRange(gauge.mainTextureOffset.x, 0.24f, 0.26f);
	}

	[Fact]
	public void Job25_PlayerCameras()
	{
		StartRace();
		Assert.Same(Get<Camera>("PlayerFollow"), GlobalSettings.CameraCurrent);
		// Each tap moves CameraChoice on by one and saves it: 0 is the follow camera and 1 the
		// bonnet camera. Two more taps give the overhead view 10 units above the car, and the next
		// tap returns to 0.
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
	public void Job30_ResetWhenWrongWayOrRolled()
	{
		StartRace();
		VehicleController car = Car(0);
		Vector3 at = Scenes.OnRoute(3.5f, 0, 0.3f);
		// The command takes a position and then Euler angles. Invariant formatting keeps '.'
		// decimals whatever the locale, and the added 180° points the car against the route at
		// waypoint 3.5.
		Commands.Execute(string.Format(CultureInfo.InvariantCulture, "move /0 {0} {1} {2} 0 {3} 0", at.x, at.y, at.z, Scenes.RouteHeading(3.5f) + 180), out _);
		Run(1);
		Assert.True(Find("Reset_Vehicle").activeSelf);
		Assert.Equal("! Wrong Direction !", Text("Reset_Vehicle/Reason"));
		// The reset counts down from 3, and 2.2 s later the car has been put back facing along the
		// route.
		Assert.Equal("3", Text("Reset_Vehicle/Count"));
		Run(2.2f);
		Vector3 p = car.transform.position;
		// On the circular route around the origin, the driving heading is Atan2(z, -x). For
		// example, at (R, 0, 0) it gives 180°, which faces -z.
		Assert.InRange(Mathf.DeltaAngle(Mathf.Atan2(p.z, -p.x) * Mathf.Rad2Deg, car.transform.eulerAngles.y), -15, 15);
		Assert.Equal(17, car.gameObject.layer);
		Run(1.5f);
		Assert.False(Find("Reset_Vehicle").activeSelf);
		Assert.Equal(9, car.gameObject.layer);
		// The same spot facing the right way but rolled 180° gives the rolled reason instead.
		Commands.Execute(string.Format(CultureInfo.InvariantCulture, "move /0 {0} {1} {2} 0 {3} 180", at.x, at.y, at.z, Scenes.RouteHeading(3.5f)), out _);
		Run(3);
		Assert.Equal("! Rolled Vehicle !", Text("Reset_Vehicle/Reason"));
	}

	[Fact]
	public void Job31_RacePosition()
	{
		LoadRace(1);
		// No position is shown before the countdown ends. At 8.2 s the player leads from the grid.
		Assert.Equal("-/-", Text("HUD_RacePos"));
		Run(7.2f);
		Assert.Equal("1/4", Text("HUD_RacePos"));
		Drive(8, 75);
		Assert.Equal("1/4", Text("HUD_RacePos"));
		Host.Press(Find("Brake"), true);
		// Three seconds of braking let all three opponents pass. Twenty seconds of driving at up
		// to 75 MPH then win back at least one place.
		Run(3);
		Assert.Equal("4/4", Text("HUD_RacePos"));
		Drive(20, 75);
		Assert.NotEqual("4/4", Text("HUD_RacePos"));
		Assert.Equal("", Text("HUD_RacePosT"));
	}

	[Fact]
	public void Job40_AIOpponents()
	{
		PlayerPrefs.SetInt("LevelDifficulty", 2);
		StartRace();
		// Difficulty 2, saved before the start, sets the opponents' brake_max to 140 and adds 40
		// to car 2's torque of 750. The player's car keeps its AI_Driver off.
		Assert.Equal(140f, Car(1).brake_max);
		Assert.Equal(750 + 40f, Car(2).EngineTorque);
		Assert.False(Get<AI_Driver>("/0").enabled);
		Drive(14);
		for (int i = 1; i < 4; i++)
		{
			Assert.Equal(2, Car(i).GetComponent<LapManager>().CurrentLap);
			// After 14 s each opponent is on lap 2, inside the track band around RouteRadius and
			// between 50 and 76 MPH.
			Assert.InRange(Car(i).transform.position.magnitude, Scenes.RouteRadius - Scenes.RouteHalfWidth, Scenes.RouteRadius + Scenes.RouteHalfWidth);
			Assert.InRange(Car(i).MPH, 50, 76);
		}
		Host.Press(Find("Brake"), true);
		Run(8);
		// With the player stopped behind them, car 1 switches on RubberBand and slows below 5 MPH.
		Assert.True(Get<AI_Driver>("/1").RubberBand && Car(1).MPH < 5);
	}

	[Fact]
	public void SingleLapCheatFinishesAfterOneLap()
	{
		// SingleLap ends the race after one lap, whatever LapAmount says.
		GlobalSettings.SingleLap = 1;
		StartRace();
		GameObject car = Car(0).gameObject;
		LapManager laps = car.GetComponent<LapManager>();
		// Waypoints 0.5, 5, 9 and 15.5 take the car once around the route. The lap only counts
		// when the car comes back to 0.5.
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
		// Put 20 units off the route at waypoint 8.5, the car is judged off track.
		Scenes.PlaceCar(car.gameObject, 8.5f, -20);
		Run(0.5f);
		Assert.Equal("! Wrong Route !", Text("Reset_Vehicle/Reason"));
		Assert.True(car.GetComponent<SurfaceManger>().OffTrack);
		Run(3);
		// The reset lands on waypoint 7, before the point where the car left, and clears OffTrack.
		Assert.Equal(7, car.GetComponent<ProcessWayPoint>().cdID[2]);
		Assert.False(car.GetComponent<SurfaceManger>().OffTrack);
	}

	[Fact]
	public void HudFillsTheRaceScreensAndFadesBackIn()
	{
		LoadRace();
		GlobalSettings settings = Get<GlobalSettings>("GlobalSettings");
		Assert.False(Find("PauseScreen").activeInHierarchy);
		// Both lists are filled at load, and RaceEndComponents begins with the object named "0".
		Assert.True(settings.PauseComponents.length > 0);
		Assert.Equal("0", ((GameObject)settings.RaceEndComponents[0]).name);
		Assert.Equal(0f, Get<UILabel>("Reset_Vehicle/Reason").alpha);
		// InGameFade(0, 0.2) sets the HUD alpha to 0.2 at once. Raising InFade then fades it back
		// to 1 within 0.5 s and clears the flag.
		Get<vehicleHUD>("ManagePlayer").InGameFade(0, 0.2f);
		Assert.Equal(0.2f, Get<UILabel>("HUD_Lap").alpha, 3);
		GlobalSettings.InFade = true;
		Run(0.5f);
		Assert.False(GlobalSettings.InFade);
		Assert.Equal(1f, Get<UILabel>("HUD_Lap").alpha);
	}
}
