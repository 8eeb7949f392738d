using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// The in-race HUD (on "ManagePlayer"). At the start it fills the race's screen lists of
/// GlobalSettings from the screens found by name, as the menu's Set* scripts do theirs: each list
/// gets the screen's children, faded out, and the screens that are opened later are hidden (the
/// reset prompt and the dollar-shop button stay active, only faded). It fades the HUD ("InGame")
/// and the pause button, fades them back in when GlobalSettings.InFade is set (after a restart),
/// and shows the lap and gear.
/// </summary>
[Serializable]
public class vehicleHUD : MonoBehaviour
{
	private GlobalSettings globalSettings;
	private Array InGameComponents = new Array();
	private Array PauseButtonComponents = new Array();
	private VehicleController vehicleController;
	private LapManager lapManager;
	private RaceManager raceManager;
	private UILabel uiLap;
	private UILabel uiGear;

	public virtual void Start()
	{
		globalSettings = (GlobalSettings)FindObjectOfType(typeof(GlobalSettings));
		Fill(globalSettings.PauseComponents, "PauseScreen", true);
		Fill(globalSettings.DeathComponents, "DeathScreen", true);
		Fill(globalSettings.DeathImntComponents, "DeathImminent", true);
		Fill(globalSettings.BackOnTrackComponents, "BackOnTrack", true);
		Fill(globalSettings.RepairVehicleComponents, "RepairVehicle", true);
		Fill(globalSettings.GoToDollarsComponents, "GoToDollars", false);
		Fill(globalSettings.RaceEndComponents, "RaceEnd", true);
		globalSettings.RaceEndComponents = GlobalFunctions.sortArray(globalSettings.RaceEndComponents, true);
		Fill(globalSettings.ResetComponents, "Reset_Vehicle", false);
		Fill(globalSettings.SplashScreenComponents, "SplashScreen", true);
		Fill(globalSettings.BuyDollarsComponents, "BuyInGameDollars", true);
		Fill(globalSettings.BuyStarsComponents, "BuyInGameStars", true);

		GlobalFunctions.BuildScreenArrays(InGameComponents, GameObject.Find("InGame").transform);
		GameObject pauseButton = GameObject.Find("PauseButton");
		if (pauseButton)
			PauseButtonComponents.Add(pauseButton);

		InGameVehicleArray inGameVehicleArray = (InGameVehicleArray)FindObjectOfType(typeof(InGameVehicleArray));
		GameObject player = (GameObject)inGameVehicleArray.Vehicles[0];
		vehicleController = (VehicleController)player.GetComponent(typeof(VehicleController));
		lapManager = (LapManager)player.GetComponent(typeof(LapManager));
		raceManager = (RaceManager)GetComponent(typeof(RaceManager));
		uiLap = Label("HUD_Lap");
		uiGear = Label("HUD_Gear");
	}

	private static UILabel Label(string name)
	{
		GameObject go = GameObject.Find(name);
		return go ? (UILabel)go.GetComponent(typeof(UILabel)) : null;
	}

	/// <summary>Fills the list from the screen's children and fades them out; hides the screen.</summary>
	private static void Fill(Array components, string name, bool hide)
	{
		GameObject screen = GameObject.Find(name);
		if (!screen)
			return;
		GlobalFunctions.BuildScreenArrays(components, screen.transform);
		GlobalFunctions.AlphaZero(components, 0, 0);
		if (hide)
			screen.SetActive(false);
	}

	public virtual void Update()
	{
		if (GlobalSettings.InFade)
		{
			InGameFade(0.3f, 1);
			PauseFade(0.3f, 1);
			GlobalSettings.InFade = false;
		}
		if (uiLap)
			uiLap.text = Mathf.Clamp(lapManager.CurrentLap, 1, raceManager.LapAmount) + "/" + raceManager.LapAmount;
		if (uiGear)
			uiGear.text = vehicleController.GearDisplay;
	}

	/// <summary>Fades the HUD (the children of "InGame") to alpha over time seconds.</summary>
	public virtual void InGameFade(float time, float alpha)
	{
		GlobalFunctions.AlphaZero(InGameComponents, time, alpha);
	}

	/// <summary>Fades the pause button to alpha over time seconds.</summary>
	public virtual void PauseFade(float time, float alpha)
	{
		GlobalFunctions.AlphaZero(PauseButtonComponents, time, alpha);
	}
}
