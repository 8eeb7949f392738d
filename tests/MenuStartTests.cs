/*
 * Tests of the menu's start-up, screen changes, driver name, paid link and sounds, in the menu and
 * in a race. On reads activeInHierarchy, so an object under a hidden parent counts as hidden. Go
 * checks a screen change in two steps: right after the tap the blocker and the target are both up,
 * and 0.6 seconds later the blocker and the old screen are gone. Settings finds the scene's
 * GlobalSettings component so its registered component lists can be checked. The driver name test
 * posts to a local HTTP listener, then resets the host and starts again to read the name back.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The menu's start-up, its screen changes, the driver name, the paid link and the sounds, in the menu and a race (JOBS #1-3, 21, 41).</summary>
public class MenuStartTests : GameTest
{
	const string Name = "/UIRoot/MainScreen/PlayerName";

	static bool On(string path) { return Find(path).activeInHierarchy; }

	static GlobalSettings Settings { get { return (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)); } }

	static void AllAtAlpha(UnityScript.Lang.Array list, float alpha)
	{
		// An empty list fails, so a screen that registered nothing cannot pass by default.
		Assert.True(list.length > 0);
		for (int i = 0; i < list.length; i++) Assert.Equal(alpha, ((GameObject)list[i]).GetComponent<TweenAlpha>().alpha);
	}

	[Fact]
	public void Job01_SplashThenMainScreenWithEveryScreenRegisteredAndHidden()
	{
		// Saved before start, so the main screen's name label should show it.
		GlobalFunctions.SetB64String("DriverName", "Rosa");
		StartGame(1);
		Assert.True(GlobalSettings.isGUI);
		// One second in, the splash is still up and the blocker off.
		Assert.True(On("/UIRoot/Splash") && !On("/UIRoot/MainScreen") && !On("/UIRoot/Disable"));
		GlobalSettings gs = Settings;
		foreach (var screen in new[] { ("OK_Cancel", gs.OkCancelComponents), ("SelectRace", gs.SelectRaceComponents), ("Settings", gs.SettingsComponents), ("Difficulty", gs.DifficultyComponents) })
		{
			Assert.False(On("/UIRoot/" + screen.Item1), screen.Item1);
			AllAtAlpha(screen.Item2, 0);
		}
		// At 3.6 seconds in all, the splash has faded to alpha 0 and is hidden, and the main
		// screen shows.
		Run(2.6f);
		Assert.True(On("/UIRoot/MainScreen"));
		Assert.Equal(0, Get<UISprite>("/UIRoot/Splash/SplashImage").alpha);
		Assert.False(On("/UIRoot/Splash"));
		Assert.Equal("Rosa", Text(Name + "/Label"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job01_TappingTheSplashSkipsItBehindTheBlocker()
	{
		StartGame();
		Tap("/UIRoot/Splash/SplashImage");
		Assert.True(On("/UIRoot/Disable") && On("/UIRoot/MainScreen"));
		Run(0.6f);
		Assert.False(On("/UIRoot/Disable") || On("/UIRoot/Splash"));
		Run(3);
		Assert.True(On("/UIRoot/MainScreen"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job01_AfterARaceTheRaceListReopens()
	{
		// Both flags set before start send the menu straight to the race list, with the main
		// screen's components already at full alpha.
		GlobalSettings.GUIini = GlobalSettings.RaceSreenOn = true;
		StartGame(1);
		Assert.False(On("/UIRoot/Splash") || On("/UIRoot/MainScreen") || On("/UIRoot/Disable"));
		Assert.True(On("/UIRoot/SelectRace"));
		AllAtAlpha(Settings.MainScreenComponents, 1);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>A tap that changes screens: the blocker is on during the fade, then the target shows and the old screen hides.</summary>
	static void Go(string button, string shown, string hidden)
	{
		Tap("/UIRoot/" + button);
		Assert.True(On("/UIRoot/Disable") && On("/UIRoot/" + shown), button);
		Run(0.6f);
		Assert.True(!On("/UIRoot/Disable") && On("/UIRoot/" + shown) && !On("/UIRoot/" + hidden), button);
	}

	[Fact]
	public void Job02_BackToMainFromEachScreenFadesBehindTheBlocker()
	{
		StartGame(4);
		// Each tuple holds the screen, its back button and the main screen button that opens it;
		// every screen is opened and then closed.
		foreach (var back in new[] { ("SelectRace", "BackToMain", "GoToSelectRace"), ("Settings", "Save", "SettingsButton"), ("Difficulty", "Save", "DifficultyButton") })
		{
			Go("MainScreen/" + back.Item3, back.Item1, "MainScreen");
			Go(back.Item1 + "/" + back.Item2, "MainScreen", back.Item1);
		}
		Assert.False(GlobalSettings.RaceSreenOn);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job02_BackFromUpgradesToVehiclesAndFromVehiclesToTheRaceList()
	{
		StartGame(4);
		Go("MainScreen/GoToSelectRace", "SelectRace", "MainScreen");
		Go("SelectRace/Race0", "SelectVehicle", "SelectRace");
		Go("SelectVehicle/GoToUpgrades", "Upgrades", "SelectVehicle");
		Go("Upgrades/Save", "SelectVehicle", "Upgrades");
		// The button name is spelled as it is in the scene.
		Go("SelectVehicle/CancelSelectVehcile", "SelectRace", "SelectVehicle");
		Go("SelectRace/Race0", "SelectVehicle", "SelectRace");
		Go("SelectVehicle/GoToUpgrades", "Upgrades", "SelectVehicle");
		Go("Upgrades/RaceMenu", "SelectRace", "Upgrades");
		// Leaving upgrades by RaceMenu turns the race-list flag on; BackToMain above leaves it
		// off.
		Assert.True(GlobalSettings.RaceSreenOn);
		Go("SelectRace/Race0", "SelectVehicle", "SelectRace");
		Go("SelectVehicle/GoToUpgrades", "Upgrades", "SelectVehicle");
		Go("Upgrades/Home", "MainScreen", "Upgrades");
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public async Task Job03_DriverNameIsSanitisedSavedPostedAndReadBack()
	{
		var server = Server();
		// The request is awaited before StartGame so the listener is waiting when the name is
		// posted.
		Task<HttpListenerContext> request = server.GetContextAsync();
		StartGame(4);
		Commands.Type(Find(Name), "Speedy!!");
		// WhenAny races the request against a five-second delay; the assertion requires the
		// request to win.
		Assert.Same(request, await Task.WhenAny(request, Task.Delay(5000)));
		string form = new System.IO.StreamReader(request.Result.Request.InputStream).ReadToEnd();
		request.Result.Response.Close();
		server.Stop();
		Assert.EndsWith("Stats.php", request.Result.Request.Url.AbsolutePath);
		// "Speedy!!" arrives in the posted form with the exclamation marks removed.
		Assert.Contains("name=Speedy", form);
		Commands.Type(Find(Name), "single_lap");
		// The next entry is not taken, and the label keeps the name from before.
		Assert.Equal("Speedy", Text(Name + "/Label"));

		PlayerPrefs.Save();
		// The host is reset and the game started again, so the label shown next comes from the
		// saves.
		Host.Reset();
		StartGame();
		Assert.Equal("Speedy", Text(Name + "/Label"));
		Commands.Type(Find(Name), "ab");
		// A two-letter name gives "Driver 1", both in the static and in the save.
		Assert.Equal("Driver 1", GlobalSettings.DriverNames[0]);
		Assert.Equal("Driver 1", GlobalFunctions.GetB64String("DriverName", ""));
	}

	[Fact]
	public void Job21_PaidLinkOpensTheStorePage()
	{
		StartGame(4);
		Tap("/UIRoot/MainScreen/PaidLink");
		Assert.Contains(output, l => l.StartsWith("open URL: https://"));
	}

	[Fact]
	public void Job41_MusicFollowsTheSettingsAndButtonsTakeSFX()
	{
		StartGame(4);
		// The second AudioSource on SoundTracks is the one that plays music.
		AudioSource music = (AudioSource)Find("SoundTracks").GetComponents(typeof(AudioSource))[1];
		Assert.Contains(music.clip, GlobalSettings.SoundsTracks);
		Assert.True(music.isPlaying);
		GlobalSettings.Mvolume = 0.3f;
		Run(0.1f);
		// A volume change in the settings reaches the playing source within a tenth of a second.
		Assert.Equal(0.3f, music.volume);
		GlobalSettings.isPaused = true;
		Run(0.1f);
		Assert.False(music.isPlaying);
		GlobalSettings.isPaused = false;
		Run(0.1f);
		Assert.True(music.isPlaying);
		GlobalSettings.StopSound = true;
		Run(0.1f);
		Assert.False(music.isPlaying);

		GlobalSettings.SFX = 0.25f;
		Host.Press(Find(Name), true);
		// The SFX level is applied to the button's sound on the press.
		Assert.Equal(0.25f, Get<UIButtonSound>(Name).volume);

		// A race has its own: the music pauses with the game, and on death it fades while the wind comes in.
		GlobalSettings.isGUI = false;
		Application.LoadLevel("Race_0");
		// 8.3 seconds brings the race to its start.
		Run(8.3f);
		Component[] race = Find("SoundTracks").GetComponents(typeof(AudioSource));
		music = (AudioSource)race[1];
		Assert.True(music.isPlaying);
		Tap("Pause");
		Run(0.1f);
		Assert.False(music.isPlaying);
		Tap("Pause");
		Run(0.1f);
		Assert.True(music.isPlaying);
		Get<VehicleController>("/0").Damage = 0;
		Run(2);
		// Damage 0 kills the player; two seconds later the music is nearly silent and the fifth
		// source plays at over 90% of the SFX level.
		Assert.True(music.volume < 0.05f && ((AudioSource)race[4]).isPlaying && ((AudioSource)race[4]).volume > 0.9f * GlobalSettings.SFX);
		// Quit from the death screen: the menu's music plays at its volume, no wind.
		Tap("DeathScreen/GoToMainMenu");
		Run(1.5f);
		race = Find("SoundTracks").GetComponents(typeof(AudioSource));
		// Back in the menu, music plays at the menu volume and the fifth source is stopped.
		Assert.True(((AudioSource)race[1]).isPlaying && ((AudioSource)race[1]).volume == GlobalSettings.Mvolume && !((AudioSource)race[4]).isPlaying);
	}
}
