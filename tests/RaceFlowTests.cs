using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Race jobs of issue 9: pause, restart, quit to the menu, replays and replay cameras.</summary>
public class RaceFlowTests : GameTest, System.IDisposable
{
	const string List = "/UIRoot/SelectRace/";

	public RaceFlowTests()
	{
		GlobalSettings.SingleLap = 1;
	}

	/// <summary>The start, the race list, race 1 with the chosen vehicle, through the countdown.</summary>
	static VehicleController RaceFromMenu()
	{
		Scenes.Start();
		Run(4);
		Tap("GoToSelectRace");
		Run(0.6f);
		Tap(List + "Race0");
		Run(0.6f);
		Tap("/UIRoot/SelectVehicle/GoToRace");
		Run(1.1f + 8.2f);
		Assert.True(GlobalSettings.StartRace);
		return Get<VehicleController>("/0");
	}

	/// <summary>One lap (the physics' part: the car is put along the route), the results, then quit.</summary>
	static void RecordReplay()
	{
		VehicleController car = RaceFromMenu();
		for (float w = -0.2f; w < 16.5f; w += 0.2f)
		{
			Scenes.PlaceCar(car.gameObject, w, -2);
			Run(0.1f);
		}
		Assert.True(GlobalSettings.FinishRace);
		Run(1.5f);
		Tap("RaceEnd/GoToMainMenu");
		Assert.Equal("Saving Replay & Loading Race Menu...", Text("SplashStatus"));
		Run(1.1f);
	}

	[Fact]
	public void Job34_PauseAndContinue()
	{
		RaceFromMenu();
		Tap("Pause");
		Assert.True(GlobalSettings.isPaused);
		Assert.True(Find("PauseScreen").activeSelf);
		Assert.Equal("Play", Get<UISprite>("PauseButton").spriteName);
		float time = Time.time;
		Run(1);
		Assert.Equal(time, Time.time);
		Assert.Equal(1f, Get<UISprite>("ReStartRace").alpha);
		Assert.Equal(0.2f, Get<UILabel>("HUD_Lap").alpha, 3);
		Get<UISlider>("SliderMVol").sliderValue = 0.3f;
		Tap("Steer");
		Tap("Pause");
		Assert.False(GlobalSettings.isPaused);
		Assert.False(Find("PauseScreen").activeSelf);
		Assert.Equal("Pause", Get<UISprite>("PauseButton").spriteName);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Find("SteerLeft").activeSelf);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Mvoleval"));
		Assert.Equal(1, PlayerPrefs.GetInt("TouchSteer"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job35_RestartFromPauseAndFromDeath()
	{
		VehicleController car = RaceFromMenu();
		Vector3 grid = Scenes.OnRoute(-0.1f, -2, 0.3f);
		int ads = GoogleMobileAdsScript.Interstitials;
		// Stopped first: a restart at speed counts as a crash (GetDamage reads the drop to 0 MPH).
		Host.Press(Find("Brake"), true);
		Run(5);
		Scenes.PlaceCar(car.gameObject, 3);
		car.Damage = 40;
		Tap("Pause");
		Run(0.1f);
		Tap("ReStartRace");
		Assert.Equal(ads + 1, GoogleMobileAdsScript.Interstitials);
		Thread.Sleep(600);
		Run(1);
		Assert.Equal(grid, car.transform.position);
		Assert.Equal(GlobalSettings.DamageData[0], car.Damage);
		Assert.False(GlobalSettings.isPaused || GlobalSettings.StartRace);
		Assert.False(Find("PauseScreen").activeSelf);

		Run(4);
		car.Damage = 0;
		Run(0.1f);
		Assert.True(Find("DeathScreen").activeSelf);
		Scenes.PlaceCar(car.gameObject, 5);
		Tap("ReStartRaceDeath");
		Run(0.5f);
		Assert.False(GlobalSettings.PlayerDead || Find("DeathScreen").activeSelf);
		Assert.Equal(grid, car.transform.position);
		Assert.Equal(GlobalSettings.DamageData[0], car.Damage);
		Assert.True(Get<Collider>("Pause").enabled);
		Assert.Equal(ads + 1, GoogleMobileAdsScript.Interstitials);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job36_QuitToTheMenu()
	{
		PlayerPrefs.SetFloat("Mvoleval", 0.4f);
		PlayerPrefs.SetFloat("SFXeval", 0.5f);
		// Quit from the results board, never paused: the player's volumes are kept.
		RecordReplay();
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Mvoleval"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SFXeval"));
		string replay = PlayerPrefs.GetString("R_0_VP");
		Tap(List + "Race0");
		Run(0.6f);
		Tap("/UIRoot/SelectVehicle/GoToRace");
		Run(1.1f + 8.2f);
		Tap("Pause");
		Run(0.1f);
		Tap("PauseScreen/GoToMainMenu");
		Assert.Equal("Quit to Race Menu", Text("PauseScreen/GoToMainMenu/BackToMenus"));
		Assert.Equal("Loading Race Menu...", Text("SplashStatus"));
		Assert.True(GlobalSettings.ToGUI);
		Run(1.1f);
		Assert.Equal("GUI", Application.loadedLevelName);
		Assert.True(Find("SelectRace").activeSelf);
		Assert.Equal(replay, PlayerPrefs.GetString("R_0_VP"));
		// The flags of the way out are gone: the music plays at its volume again.
		Assert.False(GlobalSettings.ToGUI || GlobalSettings.StopSound || GlobalSettings.isPaused);
		Assert.Equal(GlobalSettings.Mvolume, ((AudioSource)Find("SoundTracks").GetComponents(typeof(AudioSource))[1]).volume);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job37_RecordAndSaveAReplay()
	{
		// On a device whose locale writes a decimal comma.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try { RecordReplay(); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal("GUI", Application.loadedLevelName);
		string[] cars = PlayerPrefs.GetString("R_0_VP").Split('|');
		Assert.Equal(4, cars.Length);
		Assert.InRange(cars[0].Split('~').Length, 120, 140);
		foreach (string key in new[] { "VR", "WR", "RR", "RN", "RB" }) Assert.True(PlayerPrefs.HasKey("R_0_" + key));
		// Each sample keeps its own fields: three for a position, two for the wheels, one for the revs.
		foreach (var (key, fields) in new[] { ("VP", 3), ("WR", 2), ("RR", 1) })
			Assert.All(PlayerPrefs.GetString("R_0_" + key).Split('|', '~'), sample => Assert.Equal(fields, sample.Split(',').Length));
		Assert.True(PlayerPrefs.HasKey("RRepUGStatus_0"));
		Assert.True(Get<Collider>(List + "Replay0").enabled);
		Assert.Equal("Replay", Text(List + "Replay0/Replay"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job38_PlayBackAReplayAndLeaveIt()
	{
		RecordReplay();
		Tap(List + "Replay0");
		// The replay's countdown, then the recorded one (the car stays on the grid), then the lap.
		Run(1.1f + 7);
		Assert.True(Find("ReplayScreen").activeSelf);
		Assert.False(Find("Pause").activeSelf);
		Transform car = Find("/0").transform;
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Vector3 at = car.position;
		Run(1);
		Assert.NotEqual(at, car.position);
		Assert.InRange(car.position.magnitude, 51.9f, 52.1f);
		Tap("ExitReplay");
		Assert.Equal("Loading Race Menu...", Text("SplashStatus"));
		Run(3);
		Assert.Equal("GUI", Application.loadedLevelName);
		Assert.False(GlobalSettings.Replay);
		Assert.True(Find("SelectRace").activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void QuitFromTheDeathScreenSavesNoReplay()
	{
		VehicleController car = RaceFromMenu();
		car.Damage = 0;
		Run(0.1f);
		Tap("DeathScreen/GoToMainMenu");
		Assert.Equal("Loading Race Menu...", Text("SplashStatus"));
		Run(1.1f);
		Assert.Equal("GUI", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("R_0_VP"));
	}

	[Fact]
	public void BackKeyOpensTheQuitPromptOnlyWhenNotPaused()
	{
		RaceFromMenu();
		Tap("Pause");
		Host.SetKey(KeyCode.Escape, true);
		Run(0.1f);
		Assert.False(Find("Quit_Cancel").activeSelf);
		Tap("Pause");
		Run(0.1f);
		Assert.True(Find("Quit_Cancel").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Host.SetKey(KeyCode.Escape, false);
		Tap("CancelQuit");
		Run(0.4f);
		Assert.False(Find("Quit_Cancel").activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>Runs frames until the camera is the current one (at most 20 s).</summary>
	static void RunTill(Camera camera)
	{
		for (int i = 0; i < 200 && GlobalSettings.CameraCurrent != camera; i++) Run(0.1f);
		Assert.Same(camera, GlobalSettings.CameraCurrent);
	}

	[Fact]
	public void Job39_ReplayCameras()
	{
		RecordReplay();
		Tap(List + "Replay0");
		Run(1.1f);
		Camera overhead = Get<Camera>("/ManagePlayer/OverHeadCamera"), replay = Get<Camera>("ReplayCamera_2");
		RunTill(overhead);
		Assert.True(overhead.enabled);
		Assert.Equal(1, Find("/0").GetComponent<ProcessWayPoint>().cdID[2]);
		RunTill(replay);
		Run(0.1f);
		Assert.False(overhead.enabled);
		Assert.True(replay.enabled);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.InRange(replay.fieldOfView, 30, 35);
		Run(6);
		Assert.InRange(replay.fieldOfView, 49, 50);
		// Leaving the replay in slow motion: the menu runs at normal speed.
		Tap("ExitReplay");
		Run(3);
		Assert.Equal("GUI", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}
}
