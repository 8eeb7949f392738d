/*
 * Tests of the menu from the race list onward: buying, starting and replaying races, resets, the
 * buy dialogs and the quit prompt. Most seed money, race locks and progress through Start, which
 * writes the saves and then runs the game four seconds, past the splash. Taps then use bare object
 * names as well as full paths, with short runs between them so fades and level loads finish.
 * Results are read from GlobalSettings statics, from saves read back with GetSecureInt and
 * SetArray, from label and sprite names, and from Host output lines such as "level loaded:
 * Race_1".
 */
using UnityEngine;
using Xunit;

/// <summary>Menu jobs of issue 4: the race list, starting a race or a replay, resets, dialogs, the quit prompt.</summary>
public class MenuRaceTests : GameTest
{
	const string List = "/UIRoot/SelectRace/";

	/// <summary>Saved money, race locks and progress, then the start, past the splash.</summary>
	void Start(int points, int[] raceLocked, int progress = 0)
	{
		// Written before StartGame so the game reads them as it starts.
		GlobalFunctions.SetSecureInt("PlayerP", points);
		GlobalFunctions.SetSecureInt("RaceProgress", progress);
		GlobalFunctions.SaveArray("RLock", raceLocked, true);
		StartGame(4);
	}

	static string SpriteOf(string path) { return Get<UISprite>(path).spriteName; }

	[Fact]
	public void Job04_BrowseAndBuyRaces()
	{
		// $2500 with only race 0 open; race 1 costs $2000, so $500 is left after buying it.
		Start(2500, new[] { 0, 1, 1, 1, 1 });
		// The list also holds a short-named entry of its own, beside the races and replays.
		Get<GlobalSettings>("GlobalSettings").SelectRaceComponents.Add(Scenes.Obj("Hint", Find(List)));
		Tap("GoToSelectRace");
		Run(0.6f);
		Assert.False(Find("MainScreen").activeSelf);
		Assert.Equal("Race_0", SpriteOf(List + "Race0/raceIcon"));
		// Race 1, affordable, shows ULPadlock; race 2 shows Padlock and its collider is off, so it
		// takes no touches.
		Assert.Equal("ULPadlock", SpriteOf(List + "Race1/Locked"));
		Assert.Equal("$2000", Text(List + "Race1/Points"));
		Assert.Equal("Padlock", SpriteOf(List + "Race2/Locked"));
		Assert.False(Get<Collider>(List + "Race2").enabled);
		Assert.Equal("! No Replay !", Text(List + "Replay0/Replay"));
		Assert.False(Find(List + "Replay1").activeSelf);
		Assert.Equal("You Have Enough $  to Unlock Race 2", Text("RaceStatus"));

		Tap(List + "Race1");
		Assert.Equal(500, GlobalSettings.PlayerPoints);
		Assert.Equal(500, GlobalFunctions.GetSecureInt("PlayerP", 0));
		// Buying clears race 1's lock in the saved array.
		Assert.Equal(new[] { 0, 0, 1, 1, 1 }, (int[])GlobalFunctions.SetArray("RLock", null, true).ToBuiltin(typeof(int)));
		// Buying also selects the race: index 1 in both statics, titled from one as "Race 2".
		Assert.Equal(1, GlobalSettings.CurrentRace);
		Assert.Equal(1, LevelInfo.LevelID);
		Assert.Equal("Race 2", GlobalSettings.CurrentLevelTitle);
	}

	[Fact]
	public void RaceListHintAndLocksWhenMoneyIsShort()
	{
		Start(1500, new[] { 0, 1, 1, 1, 1 });
		Tap("GoToSelectRace");
		// $1500 against the $2000 price gives the $500 shortfall in the hint.
		Assert.Equal("You need $500 to Unlock Race 2", Text("RaceStatus"));
		Assert.Equal("Padlock", SpriteOf(List + "Race1/Locked"));
		Assert.False(Get<Collider>(List + "Race1").enabled);
	}

	[Fact]
	public void Job05_StartTheSelectedRace()
	{
		Start(1500, new[] { 0, 0, 1, 1, 1 });
		// Read before the taps, so the check below counts exactly one interstitial from GoToRace.
		int ads = GoogleMobileAdsScript.Interstitials;
		Tap("GoToSelectRace");
		Run(0.6f);
		Tap(List + "Race1");
		Run(0.6f);
		Tap("/UIRoot/SelectVehicle/GoToRace");
		Assert.True(Find("LoadingScreen").activeSelf);
		// Race index 1 is titled "Race 2"; after 1.1 seconds the level Race_1 is loaded.
		Assert.Equal("Loading: Race 2.....", Text("LevelTitle"));
		Assert.Equal(ads + 1, GoogleMobileAdsScript.Interstitials);
		Run(1.1f);
		Assert.Equal("Race_1", Application.loadedLevelName);
		Assert.Contains("level loaded: Race_1", output);
	}

	[Fact]
	public void Job05_OlderButtonsLoadByBuildIndex()
	{
		Start(1500, new[] { 0, 0, 1, 1, 1 }, 2);
		// Disabled at start; once CancelSelectRace is tapped, the later tap on it must be
		// accepted, as Tap asserts.
		Assert.False(Get<BoxCollider>("LoadSelectedRace").enabled);
		Tap("CancelSelectRace");
		Run(0.1f);
		Tap("LoadSelectedRace");
		Run(4);
		// By now the GUI level has been logged as loaded exactly twice.
		Assert.Equal(2, output.FindAll(l => l == "level loaded: GUI").Count);
		Tap("ContinueRace");
		Run(0.1f);
		Assert.Equal("Race_1", Application.loadedLevelName);
		// ContinueRace loads the race level and leaves the menu flag off.
		Assert.False(GlobalSettings.isGUI);
	}

	[Fact]
	public void Job06_WatchASavedReplayFromTheMenu()
	{
		PlayerPrefs.SetString("R_2_VP", "0,0,0");
		// Replay arrays are indexed by race, so entry 2 gives difficulty 2 and vehicle 3 for
		// Replay2.
		GlobalFunctions.SaveArray("RRepDiff", new[] { 0, 0, 2, 0 }, false);
		GlobalFunctions.SaveArray("RRepVeh", new[] { 0, 0, 3, 0 }, false);
		// What ManageReplay.SaveUpgradeStatus("R") saved after race 2.
		GlobalFunctions.SaveArray("RRepUGStatus_2", new[] { 1, 0, 1, 2, 2 }, false);
		Start(1500, new[] { 0, 0, 0, 1, 1 });
		Tap("GoToSelectRace");
		Run(0.6f);
		Tap(List + "Replay2");
		Assert.True(GlobalSettings.Replay);
		Assert.False(GlobalSettings.isGUI);
		Assert.Equal("R_2", GlobalSettings.ReplayID);
		Assert.Equal(2, GlobalSettings.ReplayDifficulty);
		Assert.Equal(3, GlobalSettings.ReplayVehicleID);
		// The saved ints come back as floats.
		Assert.Equal(new float[] { 1, 0, 1, 2, 2 }, GlobalSettings.UpgradeReplayStatus);
		// Replay2 is race index 2, titled "Race 3" and loaded as Race_2.
		Assert.Equal("Loading: Race 3 Replay....", Text("LevelTitle"));
		Run(1.1f);
		Assert.Equal("Race_2", Application.loadedLevelName);
		GlobalSettings.Replay = false;
	}

	[Fact]
	public void Job17_ResetProgressAndDeleteSaves()
	{
		Start(4200, new[] { 0, 0, 0, 1, 1 }, 2);
		Tap("ResetINI");
		Tap("OKPurchase");
		Assert.Equal(0, GlobalSettings.RaceProgress);
		// Progress 0, money back to $1500 from $4200, and all five races locked, race 0 included;
		// the default 9 differs from 0 so a missing key fails.
		Assert.Equal(0, GlobalFunctions.GetSecureInt("RaceProgress", 9));
		Assert.Equal(1500, GlobalFunctions.GetSecureInt("PlayerP", 0));
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, GlobalSettings.RaceLocked);

		Tap("deleteSaves");
		// Deleting saves removes the keys outright rather than zeroing them.
		Assert.False(PlayerPrefs.HasKey("PlayerP"));
		Assert.False(PlayerPrefs.HasKey("RLock"));
	}

	[Fact]
	public void Job18_OkGoesToTheOpenerCancelFadesOut()
	{
		GlobalFunctions.SetSecureInt("PlayerS", 20);
		Start(4200, new[] { 0, 0, 1, 1, 1 }, 1);
		Tap("ResetINI");
		Tap("CancelPurchase");
		Run(0.4f);
		Assert.False(Find("OK_Cancel").activeSelf);

		Tap("ResetBank");
		Tap("OKPurchase");
		Assert.Equal(1500, GlobalFunctions.GetSecureInt("PlayerP", 0));
		// Stars go from 20 to 15 along with money to $1500, and both labels follow.
		Assert.Equal(15, GlobalFunctions.GetSecureInt("PlayerS", 0));
		Assert.Equal("1500", Text("DollarAmount"));
		Assert.Equal("15", Text("ULStars"));
		// The cancelled progress reset does not ride along with this OK.
		Assert.Equal(1, GlobalSettings.RaceProgress);
		// After the OK the dialog keeps no bank reset pending.
		Assert.Null(Get<OKPurchase>("OKPurchase").resetBank);
		Run(0.3f);
		Assert.False(Find("OK_Cancel").activeSelf);
	}

	[Fact]
	public void Job19_BuyDialogsCloseInTheMenu()
	{
		StartGame(4);
		GlobalSettings gs = Get<GlobalSettings>("GlobalSettings");
		foreach (string name in new[] { "BuyInGame", "BuyError" })
		{
			// Nothing in the game opens them: shown as an opener would.
			Find(name).SetActive(true);
			// Sets the dialog's components from alpha zero to one, the same step an opener takes.
			GlobalFunctions.AlphaZero(name == "BuyError" ? gs.BuyErrorComponents : gs.BuyComponents, 0, 1);
			Tap("Cancel" + name);
			// The blocker is on during the fade-out and off again once it ends.
			Assert.True(Find("Disable").activeSelf);
			Run(0.4f);
			Assert.False(Find(name).activeSelf);
			Assert.False(Find("Disable").activeSelf);
		}
	}

	[Fact]
	public void Job19_BuyDialogsCloseInTheRace()
	{
		StartGame();
		// A race level loaded straight after the menu starts, to find the in-race buy dialogs.
		Application.LoadLevel("Race_0");
		Run(0.1f);
		foreach (string name in new[] { "Dollars", "Stars" })
		{
			Find("BuyInGame" + name).SetActive(true);
			Tap("CancelBuy" + name);
			Run(0.4f);
			Assert.False(Find("BuyInGame" + name).activeSelf);
		}
	}

	[Fact]
	public void Job20_EscapeOpensTheQuitPromptAndCancelResumes()
	{
		StartGame(4);
		// Escape is held for one short run and then released, giving a single key press.
		Host.SetKey(KeyCode.Escape, true);
		Run(0.02f);
		Host.SetKey(KeyCode.Escape, false);
		Assert.True(Find("Quit_Cancel").activeSelf);
		Assert.True(GlobalSettings.StopSound);
		Assert.Equal(0f, Time.timeScale);
		Run(0.4f);
		// The prompt fades in over 0.4 seconds even though time scale is 0.
		Assert.Equal(1f, Get<UILabel>("QuitText").alpha);

		Tap("CancelQuit");
		Assert.False(GlobalSettings.StopSound);
		Assert.Equal(1f, Time.timeScale);
		Run(0.4f);
		Assert.False(Find("Quit_Cancel").activeSelf);
		// The prompt's once flag is cleared again after cancelling.
		Assert.False(Get<QuitCatch>("QuitCatch").once);
	}
}
