/*
 * Starts a race from the vehicle-select screen. Pressing the button saves preferences, turns on
 * the Disable object, shows the loading screen with the level title and shows an interstitial ad.
 * Then the KillScreen coroutine waits one second, hides this menu and loads the race scene. Awake
 * looks up the scene objects by name with GameObject.Find, which skips inactive objects, so they
 * must be active when Awake runs.
 */
using UnityEngine;
using System.Collections;

public class SelectVehicleGoToLevel : MonoBehaviour
{
	GameObject Disable;
	GameObject mainScreen;
	GameObject SelectRace;
	GameObject SelectChallenge;
	GameObject SaveBG;
	GameObject Save;
	UILabel SaveLable;
	public bool Switch = true;
	public float tweenTime = 0.5f;
	GlobalSettings globalSettings;
	GoToSelectRace goToSelectRace;
	UILabel LevelTxt;
	UISprite LoadImg;
	GameObject LoadingScreen;
	GameObject LoadingBG;
	GoogleMobileAdsScript googleMobileAdsScript;
	GameObject LevelTitle;
	
	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		mainScreen = GameObject.Find("MainScreen");
 		SelectRace = GameObject.Find("SelectRace");
		SelectChallenge = GameObject.Find("SelectChallenge");
		SaveBG = GameObject.Find("SaveVehicleBG");
		Save = GameObject.Find("SaveSelectVehicle");
		SaveLable = Save.GetComponent(typeof(UILabel)) as UILabel;
		LoadingScreen = GameObject.Find("LoadingScreen");
		LoadingBG = GameObject.Find("LoadingBG");
		LoadImg = LoadingBG.GetComponent(typeof(UISprite)) as UISprite;
		LevelTitle = GameObject.Find("LevelTitle");
		LevelTxt = LevelTitle.GetComponent(typeof(UILabel)) as UILabel;
		googleMobileAdsScript = FindObjectOfType(typeof(GoogleMobileAdsScript)) as GoogleMobileAdsScript;

		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;
		if (FindObjectOfType(typeof(GoToSelectRace))) 
			goToSelectRace = FindObjectOfType(typeof(GoToSelectRace)) as GoToSelectRace;
	}

	public virtual void OnPress(object isDown)
	{
		//  Kill Gui and set LoadingScreen a =
		//  Starts the Coroutine to cleanup the GUI Pag
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			// Flushes stored preferences before the scene changes.
			PlayerPrefs.Save();
			(transform.GetComponent(typeof(UIButtonSound)) as UIButtonSound).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			GlobalSettings.isGUI = false;
			Disable.SetActive(true);
			// KillScreen only resumes after a frame, so the loading screen and ad set up below
			// appear before its one-second wait ends.
			StartCoroutine("KillScreen");
			LoadingScreen.SetActive(true);
			LevelTxt.text = "Loading: " + GlobalSettings.CurrentLevelTitle + ".....";
			// Brings the loading-screen components to alpha 1; SetLoading left them at alpha 0
			// when it hid the screen.
			GlobalFunctions.AlphaZero(globalSettings.LoadingComponets, 1 , 1);
			googleMobileAdsScript.ShowInterstitial();
		}
	}

	public virtual IEnumerator KillScreen()
	{
		string levelPrefix = "Race_";
		int ID = default(int);
		yield return new WaitForSeconds(1);
		Disable.SetActive(false);
		// Switches off the parent menu panel that holds this button.
		transform.parent.gameObject.SetActive(false);
		
       // ID stays 0 unless the race-screen flag is set, so the default scene is "Race_0"; with the
       // flag on and CurrentRace 3, the scene is "Race_3".
       if (GlobalSettings.RaceSreenOn) ID = GlobalSettings.CurrentRace;
		Application.LoadLevel(levelPrefix + ID.ToString());


	}
}
