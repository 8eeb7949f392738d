// Menu scene: settings, difficulty, help pages, the top-10 table and the slow-connection notice, with their
// opener buttons on the main screen (JOBS #13-#16).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the settings, difficulty, help, top-10 and slow-connection screens under ui, and puts
	/// their opener buttons on the main screen.
	/// </summary>
	static partial void GuiScreens(GameObject ui)
	{
		// Looks the main screen up by name, so GuiCore's "MainScreen" has to exist before this
		// runs.
		GameObject main = GameObject.Find("MainScreen");

		// Settings: quality boxes 0..2, then the steering boxes (0 = on-screen buttons, 1 = tilt), the order ResetGraphics reads.
		GameObject settings = Obj("Settings", ui, typeof(SetSettings));
		Obj("SliderMVol", settings, typeof(UISlider));
		Obj("SliderSFX", settings, typeof(UISlider));
		var boxes = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Box i is "Graphics" with quality i for i below 3, otherwise "Steer" with state i -
			// 3; for example, i = 4 gives the second "Steer" box, state 1 (tilt).
			boxes[i] = Button(i < 3 ? "Graphics" : "Steer", settings, typeof(UICheckbox), i < 3 ? typeof(SelectGraphics) : typeof(SelectSteer));
			if (i < 3) boxes[i].GetComponent<SelectGraphics>().Quality = i;
			else boxes[i].GetComponent<SelectSteer>().state = i - 3;
			Sprite("Checkmark", boxes[i], "Checkmark");
		}
		// The same array goes to SetSettings here and to ResetGraphics below, so both read the
		// boxes by the same index order.
		settings.GetComponent<SetSettings>().GraphicQuality = boxes;
		Button("Save", settings, typeof(SaveSettings), typeof(BackToMain)).GetComponent<BackToMain>().thisScreen = MyEnum.Settings;
		// The variable cancel is used again for the difficulty screen's Cancel button further
		// down.
		GameObject cancel = Button("Cancel", settings, typeof(CancelSettings), typeof(ResetGraphics), typeof(BackToMain));
		cancel.GetComponent<ResetGraphics>().GraphicQuality = boxes;
		cancel.GetComponent<BackToMain>().thisScreen = MyEnum.Settings;
		HelpButton(settings, helpType.Settings);
		Button("SettingsButton", main, typeof(GoToSettings)).GetComponent<GoToSettings>().Settings = settings;

		// Difficulty: one "Checkbox" per level, easy to difficult.
		GameObject difficulty = Obj("Difficulty", ui, typeof(SetDifficultyScreen));
		var levels = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// All three boxes share the name "Checkbox", so only their order tells them apart;
			// with Commands.Find, "Checkbox#3" is difficulty 2.
			levels[i] = Button("Checkbox", difficulty, typeof(UICheckbox), typeof(SelectDifficulty));
			levels[i].GetComponent<SelectDifficulty>().difficulty = i;
			Sprite("Checkmark", levels[i], "Checkmark");
		}
		// SetDifficultyScreen and ResetDifficulty get the same array, indexed easy to difficult.
		difficulty.GetComponent<SetDifficultyScreen>().checkBoxes = levels;
		Button("Save", difficulty, typeof(SaveDifficulty), typeof(BackToMain)).GetComponent<BackToMain>().thisScreen = MyEnum.Difficulty;
		cancel = Button("Cancel", difficulty, typeof(ResetDifficulty), typeof(BackToMain));
		cancel.GetComponent<ResetDifficulty>().Levels = levels;
		cancel.GetComponent<BackToMain>().thisScreen = MyEnum.Difficulty;
		HelpButton(difficulty, helpType.Difficulty);
		GoToDifficulty goToDifficulty = Button("DifficultyButton", main, typeof(GoToDifficulty)).GetComponent<GoToDifficulty>();
		goToDifficulty.DifficultyScreen = difficulty;
		goToDifficulty.mainScreen = main;

		// Help page: ShowHelp buttons fill its title and text from HelpFile.
		GameObject help = Obj("HelpScreen", ui, typeof(SetHelp), typeof(HelpFile));
		Label("HelpTitle", help);
		Label("HelpText", help);
		Button("CloseHelp", help, typeof(CloseHelp));
		HelpButton(main, helpType.Help_);

		// Top 10: rows "0".."9" (Icon, Player, Time), a tab and a tab label per track, the status line.
		GameObject top10 = Obj("Top10", ui, typeof(SetTop10Components));
		for (int i = 0; i < 10; i++)
		{
			// Rows are named "0" to "9", each with its own Icon, Player and Time children.
			GameObject row = Obj(i.ToString(), top10);
			Sprite("Icon", row, "clear");
			Label("Player", row);
			Label("Time", row);
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject tab = Button(i + "_Tab", top10, typeof(ChangeTrackTop10));
			tab.GetComponent<ChangeTrackTop10>().TrackID = i;
			// Only tab 0 starts with the selected sprite, so track 0's tab shows as chosen at
			// first.
			tab.GetComponent<UISprite>().spriteName = i == 0 ? "WhiteBorderTabSel" : "WhiteBorderTab";
			// The tab labels are children of top10, not of the tabs, and are named by track index,
			// for example "2_TabLabel".
			Label(i + "_TabLabel", top10);
		}
		Label("Top10Status", top10);
		Button("CloseTop10", top10, typeof(CloseTop10));
		Button("Top10Button", main, typeof(GoToTop10));

		GameObject slow = Obj("SlowConnect", ui, typeof(SetSlowConnect));
		Obj("ConnectIcon", slow, typeof(UISprite), typeof(RotateConnectIcon));
		Label("ConnectText", slow, "Connecting to server...");
		Button("CancelConnect", slow, typeof(CancelSlowConnect));
	}

	/// <summary>
	/// Each screen gets its own child named "Help" whose ShowHelp carries the page type.
	/// </summary>
	static void HelpButton(GameObject parent, helpType type)
	{
		Button("Help", parent, typeof(ShowHelp)).GetComponent<ShowHelp>().HelpType = type;
	}
}
