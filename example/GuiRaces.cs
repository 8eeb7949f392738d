// Menu scene: the race list with its replay buttons, the loading screen, the bank and reset buttons,
// the quit prompt and the buy dialogs (issue 4 part of the menu-scene contract).
using UnityEngine;

public static partial class Scenes
{
	static partial void GuiRaces(GameObject ui)
	{
		GameObject main = GameObject.Find("MainScreen");
		GameObject list = Obj("SelectRace", ui);
		Late(() => list.AddComponent<SetSelectRace>());
		Button("GoToSelectRace", main, typeof(GoToSelectRace)).GetComponent<GoToSelectRace>().SelectRace = list;
		Label("RaceStatus", Obj("StatusBar", list));
		for (int i = 0; i < GlobalSettings.NoOfRaces; i++)
		{
			// A race button picks (or buys) its race, then opens the vehicle screen.
			GameObject race = Button("Race" + i, list, typeof(SelectRace), typeof(GoToVehicle));
			SelectRace s = race.GetComponent<SelectRace>();
			s.RaceID = i;
			s.title = "Race " + (i + 1);
			s.Value = 2000 * i;
			Label("Title", race);
			Sprite("raceIcon", race);
			Sprite("Locked", race);
			Sprite("ULBG", race);
			Label("Points", race);
		}
		for (int i = 0; i < GlobalSettings.NoOfRaces; i++)
		{
			GameObject replay = Button("Replay" + i, list, typeof(LoadReplay));
			replay.GetComponent<LoadReplay>().ReplayID = i;
			Label("Replay", replay, "Replay");
			Sprite("RoundArrow", replay);
		}
		Button("BackToMain", list, typeof(BackToMain)).GetComponent<BackToMain>().thisScreen = MyEnum.SelectRace;

		GameObject loading = Obj("LoadingScreen", ui, typeof(SetLoading));
		Sprite("LoadingBG", loading);
		Label("LevelTitle", loading);
		// The go button's background and label on the vehicle screen (SelectVehicleGoToLevel).
		Sprite("SaveVehicleBG", ui);
		Label("SaveSelectVehicle", ui, "Go");

		// The bank, always in view, and the save reset buttons on the main screen.
		GameObject bank = Obj("Bank", ui);
		Label("DollarAmount", bank);
		Label("ULStars", bank);
		Button("deleteSaves", main, typeof(deleteSaves));
		Button("ResetINI", main, typeof(ResetINI));
		Button("ResetBank", main, typeof(ResetBank));
		// The older way into a race, by build index: continue from the saved progress, or load the picked race.
		Button("ContinueRace", main, typeof(ContinueRace));
		Button("CancelSelectRace", main, typeof(CancelSelectRace));
		GameObject load = Button("LoadSelectedRace", main, typeof(LoadSelectedRace));
		load.GetComponent<LoadSelectedRace>().SaveBG = Sprite("SaveBG", load).gameObject;
		load.GetComponent<LoadSelectedRace>().SaveLB = Label("SaveLB", load, "Load").gameObject;

		// Escape (the back key) opens the quit prompt.
		GameObject quit = Obj("Quit_Cancel", ui, typeof(SetQuitCancel));
		Button("QuitBG", quit);
		Label("QuitText", quit, "Quit the game?");
		Button("CancelQuit", quit, typeof(CancelQuit));
		Obj("QuitCatch", ui, typeof(QuitCatch));

		GameObject buy = Obj("BuyInGame", ui, typeof(SetBuyInGameScreen));
		Label("BuyText", buy, "Buy");
		Button("CancelBuyInGame", buy, typeof(CancelBuyInGame));
		GameObject error = Obj("BuyError", ui, typeof(SetBuyErrorScreen));
		Label("ErrorText", error, "Purchase failed");
		Button("CancelBuyError", error, typeof(CancelBuyError));
	}
}
