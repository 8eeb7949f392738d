using UnityEngine;
using Xunit;

/// <summary>Race jobs of issue 8: pickups, bonus money, crash damage, death and back on track, finish and
/// payout, next race.</summary>
public class RaceEndTests : GameTest
{
	/// <summary>The game's start, then the race level loaded as the menu loads it (SelectVehicleGoToLevel),
	/// run to the start.</summary>
	static void Race(int race = 0)
	{
		GlobalSettings.CurrentRace = LevelInfo.LevelID = race;
		Scenes.Start();
		GlobalSettings.isGUI = false;
		Application.LoadLevel("Race_" + race);
		Run(8.3f);
		Assert.True(GlobalSettings.StartRace);
	}

	static VehicleController Player { get { return Get<VehicleController>("/0"); } }

	/// <summary>The start's `move` for the player's car: set down at rest at a waypoint (side metres right of the
	/// centre, back metres before it), facing along the route.</summary>
	static void Place(float waypoint, float side = 0, float y = 0.3f, float back = 0)
	{
		float heading = Scenes.RouteHeading(waypoint);
		Vector3 at = Scenes.OnRoute(waypoint, side, y) - Quaternion.Euler(0, heading, 0) * Vector3.forward * back;
		Commands.Move(Player.gameObject, new[] { at.x, at.y, at.z, 0, heading, 0 });
	}

	/// <summary>Once round the route to the finish (a one-lap race).</summary>
	static void Finish()
	{
		Get<RaceManager>("ManagePlayer").LapAmount = 1;
		foreach (float w in new[] { 4.5f, 8.5f, 12.5f, 15.5f, 0.5f })
		{
			Place(w);
			Run(0.1f);
		}
		Assert.True(GlobalSettings.FinishRace);
	}

	[Fact]
	public void Job26_PickupsByDifficulty()
	{
		PlayerPrefs.SetInt("LevelDifficulty", 1);
		Race();
		Assert.True(Find("Star_0").activeSelf && Find("Star_2").activeSelf && Find("Repair_0").activeSelf);
		Assert.False(Find("Star_1").activeSelf || Find("Star_3").activeSelf);
		// Straight through the star at waypoint 1 and the repair kit at waypoint 2.
		Vector3 star = Scenes.OnRoute(1), start = star - (Scenes.OnRoute(2) - star).normalized * 10;
		Commands.Move(Player.gameObject, new[] { start.x, 0.3f, start.z, 0, Scenes.RouteHeading(1.5f), 0 });
		Run(0.1f);
		Player.Damage = 50;
		Run(3);
		Assert.Equal("16", Text("HUD_Collect"));
		Assert.Equal(75f, Player.Damage);
		Assert.False(Find("Star_0").activeSelf || Find("Repair_0").activeSelf);
		Tap("Pause");
		Run(0.1f);
		Tap("ReStartRace");
		Run(0.2f);
		Assert.True(Find("Star_0").activeSelf && Find("Repair_0").activeSelf);
		Assert.Equal("15", Text("HUD_Collect"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job27_BonusMoney()
	{
		Race();
		Place(1.5f, 4);
		Run(2.2f);
		GlobalSettings.TouchSteer = 1;
		Host.Acceleration = new Vector3(1, 0, 0);
		Run(0.6f);
		Assert.NotEqual("$0", Text("HUD_PowerSlide"));
		Place(3.5f, 0, 3);
		Run(0.5f);
		Assert.NotEqual("$0", Text("HUD_AirTime"));
		Assert.True(Get<ExtraPoints>("ManagePlayer").RaceLinePoints > 0);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job28_CrashDamage()
	{
		Race();
		Run(2.5f);
		Transform me = Player.transform;
		Vector3 ahead = me.position + me.forward * 12;
		Commands.Move(Find("/1"), new[] { ahead.x, 0.3f, ahead.z, 0, me.eulerAngles.y + 90, 0 });
		Run(1);
		Assert.True(Player.Damage < 100);
		Assert.True(Player.CollisonAudio.isPlaying);
	}

	[Fact]
	public void Job29_BackOnTrack()
	{
		Race();
		Run(3);
		Place(8.5f, -10, -3);
		Run(0.1f);
		float speed = Get<Rigidbody>("/1").velocity.magnitude;
		Assert.True(GlobalSettings.PlayerDead && Player.isDead);
		Assert.True(Find("DeathScreen").activeSelf && Find("BackOnTrack").activeSelf);
		Assert.False(Find("RepairVehicle").activeSelf);
		Assert.True(Get<Rigidbody>("/1").isKinematic);
		Assert.Equal("3", Text("BackTrackCost"));
		Tap("BackOnTrack");
		Run(0.5f);
		Assert.False(GlobalSettings.PlayerDead || Player.isDead);
		Assert.False(Find("DeathScreen").activeSelf);
		Assert.Equal("12", Text("HUD_Collect"));
		Assert.True(Player.transform.position.y >= 0);
		Assert.InRange(Get<Rigidbody>("/1").velocity.magnitude, speed * 0.9f, speed * 1.2f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job32_FinishAndPayout()
	{
		GlobalFunctions.SaveArray("RLock", new int[] { 0, 0, 1, 1, 1 }, true);
		Race(1);
		Finish();
		Run(3);
		Assert.False(Find("Star_0").activeSelf || Find("Star_2").activeSelf);
		Assert.Equal(3000, GlobalSettings.PlayerPoints);
		Assert.Equal(3000, GlobalFunctions.GetSecureInt("PlayerP", 0));
		Assert.Equal(1, GlobalFunctions.GetSecureInt("RaceProgress", 0));
		Assert.Equal("$1500", Text("RaceEnd/PointsAvailable/Points"));
		Assert.Equal("Driver 1", Text("RaceEnd/0/name"));
		Assert.Equal("$900", Text("RaceEnd/1/Points"));
		Assert.Equal("Next Race", Text("GoToNext"));
		Assert.Equal("Sorry Driver 1 you need $1000 to unlock Race 3", Text("RaceEndInfo"));
		Assert.False(Get<Collider>("GoToNextShell").enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job33_NextRace()
	{
		GlobalFunctions.SaveArray("RLock", new int[] { 0, 0, 1, 1, 1 }, true);
		GlobalFunctions.SetSecureInt("PlayerP", 2100);
		Race();
		Finish();
		Next("Race_1");
		string race0 = PlayerPrefs.GetString("R_0_VP");
		Assert.NotEqual("", race0);
		// Race_1 is played as race 1: its prize table, progress and the race after it.
		Run(8.3f);
		Finish();
		Run(3);
		Assert.Equal("$1500", Text("RaceEnd/0/Points"));
		Assert.Equal(1, GlobalFunctions.GetSecureInt("RaceProgress", 0));
		Assert.Equal("Well Done Driver 1 you have enough $ to race Race 3", Text("RaceEndInfo"));
		Assert.Equal(4000, GlobalSettings.PlayerPoints);
		Tap("GoToNextShell");
		Assert.Equal(0, GlobalFunctions.GetSecureInt("PlayerP", -1));
		Assert.Equal("Saving Replay & Loading: Race 3.....", Text("SplashStatus"));
		Run(1.2f);
		Assert.Contains("level loaded: Race_2", output);
		Assert.Equal(0, GlobalSettings.RaceLocked[2]);
		Assert.NotEqual("", PlayerPrefs.GetString("R_1_VP", ""));
		Assert.Equal(race0, PlayerPrefs.GetString("R_0_VP"));
		// After the last race, round to race 0, whose replay is saved as R_0_*.
		Race(3);
		Finish();
		Next("Race_0");
		string race3 = PlayerPrefs.GetString("R_3_VP");
		Run(8.3f);
		Finish();
		Next("Race_1");
		Assert.Equal(race3, PlayerPrefs.GetString("R_3_VP"));
		Assert.NotEqual(race0, PlayerPrefs.GetString("R_0_VP"));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>The results board's count-up, then Next, to the level loaded.</summary>
	static void Next(string level)
	{
		Run(3);
		Tap("GoToNextShell");
		Run(1.2f);
		Assert.Equal(level, Application.loadedLevelName);
	}

	/// <summary>After the last race the board offers the first race, and Next goes round to race 0.</summary>
	[Fact]
	public void LastRaceGoesRoundToTheFirst()
	{
		GlobalFunctions.SaveArray("RLock", new int[] { 0, 0, 0, 0, 1 }, true);
		Race(3);
		Finish();
		Run(3);
		Assert.Equal("First Race", Text("GoToNext"));
		Assert.EndsWith("to race Race 1", Text("RaceEndInfo"));
		Tap("GoToNextShell");
		Run(1.2f);
		Assert.Contains("level loaded: Race_0", output);
		Assert.Equal(0, GlobalSettings.CurrentRace);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>A wreck offers the repair screen, not a paid respawn; without the stars the respawn is refused.</summary>
	[Fact]
	public void WreckAndShortOfStars()
	{
		GlobalFunctions.SetSecureInt("PlayerS", 2);
		Race();
		Player.Damage = 0;
		Run(0.1f);
		Assert.True(GlobalSettings.PlayerDead && Find("RepairVehicle").activeSelf);
		Assert.False(Find("BackOnTrack").activeSelf);
		Tap("ReStartRaceDeath");
		Run(0.5f);
		Assert.False(GlobalSettings.PlayerDead || Find("DeathScreen").activeSelf);
		Run(8);
		Place(8.5f, -10, -3);
		Run(0.1f);
		Assert.True(Find("BackOnTrack").activeSelf);
		Assert.False(Host.Press(Find("BackOnTrack"), true));
		Assert.Empty(Host.Exceptions);
	}
}
