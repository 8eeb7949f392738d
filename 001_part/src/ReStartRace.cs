/*
 * Handles a restart button in the pause menu. A press saves the pause state, shows an interstitial
 * ad, fades the pause components and schedules a race reset half a second later on a wall-clock
 * timer. Awake finds scene objects by name, and Start takes components from them and from the
 * first vehicle in InGameVehicleArray, so those objects must exist before Start runs. Update
 * carries out the scheduled reset once: it restores the time scale, resets the race manager and
 * the vehicle's damage and death flags, then starts a coroutine that clears
 * GlobalSettings.ReStartRace.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ReStartRace : MonoBehaviour
{
	private GlobalSettings globalSettings;
	private GlobalFunctions GlobalFunctions;
	private InGameVehicleArray inGameVehicleArray;
	private GoogleMobileAdsScript googleMobileAdsScript;
	private LapManager GetLapManager;
	private vehicleHUD GetVehicleHUD;
	private RaceManager GetRaceManager;
	private VehicleController vehicleController;
	private ProcessWayPoint processWayPoint;
	private ManageDeath manageDeath;
	private Pause pause;
	private UISprite uiPause;
	private GameObject PauseButton;
	private GameObject PauseObj;
	public float tweenTime = 0.5f;
	GameObject Player;
	/// <summary>
	/// Only differences between timestamps are compared, so the epoch's offset has no effect on
	/// when a reset fires.
	/// </summary>
	DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
	double timestamp;
	double restartTime;
	GameObject Nitro;

	void Awake()
	{
		Nitro = GameObject.Find("Nitro");
		PauseObj = GameObject.Find("Pause");
		PauseButton = GameObject.Find("PauseButton");
		Player = GameObject.Find("ManagePlayer");
		googleMobileAdsScript = (GoogleMobileAdsScript) FindObjectOfType(typeof(GoogleMobileAdsScript));
	}
	
	// Use this for initialization
	void Start()
	{
		if (FindObjectOfType(typeof(InGameVehicleArray))) 
			inGameVehicleArray = (InGameVehicleArray) FindObjectOfType(typeof(InGameVehicleArray));
		// The first entry of Vehicles supplies the controller and waypoint components that the
		// reset acts on.
		GameObject Vehicle = inGameVehicleArray.Vehicles[0] as GameObject;
		if(FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		if(typeof(ManageDeath) != null) 
			manageDeath = (ManageDeath) FindObjectOfType(typeof(ManageDeath));
		GetLapManager = (LapManager) Vehicle.GetComponent(typeof(LapManager));
		vehicleController = (VehicleController) Vehicle.GetComponent(typeof(VehicleController));
		processWayPoint = (ProcessWayPoint) Vehicle.GetComponent(typeof(ProcessWayPoint));
		GetVehicleHUD = (vehicleHUD) Player.GetComponent(typeof(vehicleHUD));
		GetRaceManager = (RaceManager) Player.GetComponent(typeof(RaceManager));
		pause = (Pause) PauseObj.GetComponent(typeof(Pause));
		uiPause = (UISprite) PauseButton.GetComponent(typeof(UISprite));
	}
	
	// Update is called once per frame
	void Update()
	{
		// Wall-clock seconds keep advancing even if Time.timeScale has been lowered, which lets
		// the wait end while the game is paused.
		timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;
		// restartTime is 0 when no restart is pending; it is cleared below so the reset runs once
		// per press.
		if(restartTime > 0 && timestamp > restartTime)
		{
			Time.timeScale = 1;
			GetRaceManager.Reset(GlobalSettings.NoIntroPreCountDown);
			uiPause.spriteName = "Pause";
			GlobalSettings.isPaused = false;
			// Damage is restored from the per-vehicle table, indexed by the chosen vehicle.
			vehicleController.Damage = GlobalSettings.DamageData[GlobalSettings.VehicleChoice];
			vehicleController.isDying = false;
			vehicleController.isDead = false;
			GlobalSettings.PlayerDead = false;
			restartTime = 0;
			StartCoroutine("reset");
		}
	}

	public void OnPress(bool isDown)
	{
		if ( isDown ) 
		{
			// Make sure this is the only touch
			if (UICamera.touchCount > 1)
				return; 
			
			pause.Save();
			transform.GetComponent<UIButtonSound>().volume = GlobalSettings.SFX;
			googleMobileAdsScript.ShowInterstitial();
			// This flag stays true until the reset coroutine runs after the delayed reset.
			// Meanwhile ReStartRaceDeath.Update reacts to it every frame.
			GlobalSettings.ReStartRace = true;
			processWayPoint.DeathSplineDist = 0;

			// Schedules the reset 0.5 s after the press, e.g. timestamp 100.2 gives restartTime 100.7.
			restartTime = timestamp + 0.5;
			GlobalFunctions.AlphaZero(globalSettings.PauseComponents, tweenTime, 0);
			GlobalSettings.InFade = true;
			manageDeath.DamageCheck = 110;
			// KillPause waits tweenTime so the fade can finish before this button's parent object
			// is deactivated.
			StartCoroutine("KillPause");
		}
	}
	
	IEnumerator reset()
	{
		// Yielding a plain value resumes on the next frame, so the flag is cleared one frame after
		// the reset.
		yield return 3;
		GlobalSettings.ReStartRace = false;
	}
	IEnumerator KillPause()
	{
		// WaitForSeconds counts scaled time, so this wait only advances once the time scale is
		// above zero.
		yield return new WaitForSeconds(tweenTime);
		transform.parent.gameObject.SetActive(false);
	}
}
