/*
 * Drives the menu screens through taps and frame steps and checks labels, checkboxes, saved prefs
 * and what survives a restart. The top-10 tests launch a separate dotnet process that is fed from
 * a temporary table file, which a test may rewrite between requests. A TcpListener that never
 * answers serves the slow-connection cases. Dispose stops any process still running and deletes
 * the table and its log, and only then fails on exceptions the host caught. Restart saves
 * PlayerPrefs and resets the host before opening the main screen again, so any value that survives
 * it came through storage.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Menu screens: settings, difficulty, help pages, the online top-10 table (JOBS #13-#16).</summary>
public class ScreensTests : GameTest, IDisposable
{
	static readonly string root = Root(AppContext.BaseDirectory);
	/// <summary>
	/// Walks up from the build folder to the first folder holding stubs. TrimEnd keeps a trailing
	/// '/' from making GetDirectoryName return the same folder. If no such folder exists, the walk
	/// reaches the top, gets null, and Path.Combine throws.
	/// </summary>
	static string Root(string dir) { return Directory.Exists(Path.Combine(dir, "stubs")) ? dir : Root(Path.GetDirectoryName(dir.TrimEnd('/'))); }

	readonly string table = Path.GetTempFileName();
	Process server;

	/// <summary>
	/// Hides GameTest's Dispose. Exceptions are copied first and asserted last, so the process and
	/// files are removed even when the test left errors.
	/// </summary>
	public new void Dispose()
	{
		Exception[] errors = Host.Exceptions.ToArray();
		if (server != null) { server.Kill(); server.WaitForExit(); }
		File.Delete(table);
		File.Delete(table + ".log");
		base.Dispose();
		Assert.Empty(errors);
	}

	/// <summary>Starts the scores server stand-in (stubs/ScoresServer) on a free port and points the game at it.</summary>
	void StartServer(string text)
	{
		File.WriteAllText(table, text);
		int port = ServerPort();
		// Takes the first ScoresServer.dll found under any build output; if none has been built,
		// the index throws.
		string dll = Directory.GetFiles(Path.Combine(root, "stubs/ScoresServer/bin"), "ScoresServer.dll", SearchOption.AllDirectories)[0];
		// The arguments are the port, the table file and the log file.
		server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {port} \"{table}\" \"{table}.log\"") { RedirectStandardOutput = true });
		// Blocks until the process writes its first line, so the game's request is not sent before
		// then.
		server.StandardOutput.ReadLine();
	}

	static void Tap(GameObject go) { Assert.True(Host.Tap(go)); }

	static bool Active(string path) { return Find(path).activeSelf; }

	static void OpenMain() { Scenes.Start(); Run(4); }

	/// <summary>Opens the table and lets frames run in real time until the request is answered.</summary>
	static void OpenTop10()
	{
		Tap("UIRoot/MainScreen/Top10Button");
		// Polls for up to 10 s of wall-clock time, sleeping 10 ms between 0.02 s frames, because
		// the reply arrives in real time and not with frames. The loop then runs half a second
		// more.
		for (var clock = Stopwatch.StartNew(); !Active("UIRoot/Top10") && clock.Elapsed.TotalSeconds < 10; Thread.Sleep(10)) Run(0.02f);
		Run(0.5f);
	}

	/// <summary>Points the game at a server that takes the connection and never answers, opens the table and
	/// waits till the slow-connection overlay shows; the caller stops the server.</summary>
	static TcpListener OpenTop10Slowly()
	{
		// Port 0 takes a free port. The listener never accepts, so the connection waits in its
		// backlog and no reply comes.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// The variable stays set after this returns, so later top-10 requests in the same test go
		// to this address too, and they fail once the listener is stopped.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://" + silent.LocalEndpoint);
		Tap("UIRoot/MainScreen/Top10Button");
		Run(0.5f);
		Assert.True(Active("UIRoot/SlowConnect"));
		return silent;
	}

	/// <summary>What the engine does at quit (PlayerPrefs written), then the next start.</summary>
	static void Restart() { PlayerPrefs.Save(); Host.Reset(); OpenMain(); }

	[Fact]
	public void Job13_SettingsSaveOnlyOnChangeCancelRestoresAndComeBackAtNextStart()
	{
		OpenMain();
		GameObject[] boxes = Get<SetSettings>("UIRoot/Settings").GraphicQuality;
		Tap("UIRoot/MainScreen/SettingsButton");
		Run(1);
		Assert.True(Active("UIRoot/Settings"));
		Assert.False(Active("UIRoot/MainScreen"));
		Tap(boxes[2]);
		// Tapping a quality box only changes the temporary value, and Cancel puts 1 back.
		Assert.Equal(2, GlobalSettings.GrapicQualityTemp);
		Tap("UIRoot/Settings/Cancel");
		Run(1);
		Assert.Equal(1, GlobalSettings.GrapicQualityTemp);
		Assert.False(Active("UIRoot/Settings"));

		Tap("UIRoot/MainScreen/SettingsButton");
		Run(1);
		Tap("UIRoot/Settings/Save");
		// Saving with no change writes no quality key.
		Assert.False(PlayerPrefs.HasKey("GrapicQuality"));
		Run(1);
		Tap("UIRoot/MainScreen/SettingsButton");
		Run(1);
		Get<UISlider>("UIRoot/Settings/SliderMVol").sliderValue = 0.4f;
		Tap(boxes[0]);
		// Box 4 does not change the quality: the level stays 0 after the tap. After Restart both
		// boxes are checked again and TouchSteer reads 1.
		Tap(boxes[4]);
		Tap("UIRoot/Settings/Save");
		// Mvolume is the SoundEval curve taken at the slider value, while the pref keeps the raw
		// 0.4.
		Assert.Equal(Find("GlobalSettings").GetComponent<GlobalSettings>().SoundEval.Evaluate(0.4f), GlobalSettings.Mvolume);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Mvoleval"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());

		Restart();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(1, GlobalSettings.TouchSteer);
		boxes = Get<SetSettings>("UIRoot/Settings").GraphicQuality;
		Assert.True(boxes[0].GetComponent<UICheckbox>().isChecked && boxes[4].GetComponent<UICheckbox>().isChecked);
		Tap("UIRoot/MainScreen/SettingsButton");
		Assert.Equal(0.4f, Get<UISlider>("UIRoot/Settings/SliderMVol").sliderValue);
	}

	[Fact]
	public void Job14_DifficultySavedRestoredAndTheCheckboxesFollow()
	{
		OpenMain();
		GameObject[] boxes = Get<SetDifficultyScreen>("UIRoot/Difficulty").checkBoxes;
		Tap("UIRoot/MainScreen/DifficultyButton");
		Run(1);
		Assert.True(boxes[0].GetComponent<UICheckbox>().isChecked);
		Tap(boxes[2]);
		Tap("UIRoot/Difficulty/Save");
		Run(1);
		Assert.False(Active("UIRoot/Difficulty"));
		Assert.Equal(2, GlobalSettings.LevelDifficulty);

		Restart();
		Assert.Equal(2, GlobalSettings.LevelDifficulty);
		boxes = Get<SetDifficultyScreen>("UIRoot/Difficulty").checkBoxes;
		Assert.True(boxes[2].GetComponent<UICheckbox>().isChecked && !boxes[0].GetComponent<UICheckbox>().isChecked);
		Tap("UIRoot/MainScreen/DifficultyButton");
		Run(1);
		// Box 0 is checked by hand; Cancel then puts back the boxes of the saved difficulty.
		boxes[0].GetComponent<UICheckbox>().isChecked = true;
		Tap("UIRoot/Difficulty/Cancel");
		Assert.True(boxes[2].GetComponent<UICheckbox>().isChecked && !boxes[0].GetComponent<UICheckbox>().isChecked);
	}

	[Fact]
	public void Job15_EachHelpPageShowsItsTitleAndText()
	{
		OpenMain();
		ShowHelp button = Get<ShowHelp>("UIRoot/MainScreen/Help");
		HelpFile file = Get<HelpFile>("UIRoot/HelpScreen");
		// The tables are ordered as helpType 0..3. Pass t = 4 reuses entry 0 through t % 4, which
		// is the vehicle page.
		var tables = new[] { file.SelectVehcile, file.HelpTxt, file.ChangeDifficulty, file.ChangeSettings };
		for (int t = 0; t < 5; t++)
		{
			if (t < 4) button.HelpType = (helpType)t;
			else
			{
				// Last, the vehicle screen's own button: the Vehicle page.
				Tap("UIRoot/MainScreen/GoToSelectRace");
				Run(1);
				Tap("UIRoot/SelectRace/Race0");
				Run(1);
				button = Get<ShowHelp>("UIRoot/SelectVehicle/Help");
			}
			Tap(button.gameObject);
			Run(0.5f);
			// The first entry of each table is a title and text pair.
			string[] page = (string[])tables[t % 4][0];
			Assert.Equal(page[0], Text("UIRoot/HelpScreen/HelpTitle"));
			Assert.Equal(page[1], Text("UIRoot/HelpScreen/HelpText"));
			Assert.Equal(1f, Get<UILabel>("UIRoot/HelpScreen/HelpText").alpha);
			Tap("UIRoot/HelpScreen/CloseHelp");
			Run(0.5f);
			Assert.False(Active("UIRoot/HelpScreen"));
		}
	}

	[Fact]
	public void Job16_Top10FromTheServerThenCachedOffLine()
	{
		StartServer(File.ReadAllText(Path.Combine(root, "stubs/ScoresServer/top10.txt")));
		OpenMain();
		OpenTop10();
		Assert.Equal("connected to server", Text("UIRoot/Top10/Top10Status"));
		Assert.Equal("Mia Stone", Text("UIRoot/Top10/0/Player"));
		Assert.Equal("01'23\"45", Text("UIRoot/Top10/0/Time"));
		Assert.Equal("0_1", Get<UISprite>("UIRoot/Top10/0/Icon").spriteName);
		Assert.Equal("Anonymous Dude", Text("UIRoot/Top10/2/Player"));
		// Rows past the reply's entries show dash placeholders for the name and the time.
		Assert.Equal("---------", Text("UIRoot/Top10/4/Player"));
		Assert.Equal("-- ' -- \" --", Text("UIRoot/Top10/4/Time"));
		Assert.Equal("Race 2", Text("UIRoot/Top10/1_TabLabel"));
		Tap("UIRoot/Top10/1_Tab");
		Assert.Equal("No Longer Active", Text("UIRoot/Top10/2/Player"));
		Assert.Equal("WhiteBorderTabSel", Get<UISprite>("UIRoot/Top10/1_Tab").spriteName);
		Assert.Equal("WhiteBorderTab", Get<UISprite>("UIRoot/Top10/0_Tab").spriteName);
		Tap("UIRoot/Top10/CloseTop10");
		Run(0.5f);
		Assert.False(Active("UIRoot/Top10"));

		// With the process gone, the game shows its off-line table, whose first row differs from
		// the server's.
		server.Kill();
		server.WaitForExit();
		server = null;
		OpenTop10();
		Assert.Equal("working off-line", Text("UIRoot/Top10/Top10Status"));
		Assert.Equal("Sam Reed", Text("UIRoot/Top10/0/Player"));
		Tap("UIRoot/Top10/CloseTop10");
		Run(0.5f);

		// A slow connection that then fails: the overlay goes with the off-line table.
		OpenTop10Slowly().Stop();
		OpenTop10();
		Assert.Equal("working off-line", Text("UIRoot/Top10/Top10Status"));
		Assert.False(Active("UIRoot/SlowConnect"));
	}

	[Fact]
	public void ABadOrShortReplyLeavesAnEmptyTableAndASlowOneCanBeCancelled()
	{
		StartServer("Mia Stone~83.45~0_1|Sam Reed~102.33~1_1");
		OpenMain();
		OpenTop10();
		Assert.Equal("Mia Stone", Text("UIRoot/Top10/0/Player"));
		Tap("UIRoot/Top10/CloseTop10");
		Run(0.5f);
		// Rewritten with a single entry, the next reply still counts as connected but leaves row 0
		// as the placeholder.
		File.WriteAllText(table, "Mia Stone~83.45~0_1");
		OpenTop10();
		Assert.Equal("connected to server", Text("UIRoot/Top10/Top10Status"));
		Assert.Equal("---------", Text("UIRoot/Top10/0/Player"));
		Tap("UIRoot/Top10/CloseTop10");
		Run(0.5f);

		TcpListener silent = OpenTop10Slowly();
		// Cancelling hides the overlay and Disable without opening the table.
		Tap("UIRoot/SlowConnect/CancelConnect");
		Run(0.5f);
		Assert.False(Active("UIRoot/SlowConnect") || Active("UIRoot/Disable") || Active("UIRoot/Top10"));
		silent.Stop();
	}
}
