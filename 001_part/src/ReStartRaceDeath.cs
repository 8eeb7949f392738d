/*
 * Handles a restart button on the death screen. A press fades the death, dollars and any visible
 * back-on-track or repair panels, reactivates InGame, sets GlobalSettings.ReStartRace and resets
 * the race manager at once. While that flag is set, Update clears the vehicle's death state, drag
 * and spline distance, restores its damage, and starts a coroutine that clears the flag a frame
 * later. After a 0.2 s tween, KillDeath re-enables the pause object's collider and hides this
 * panel and its side panels.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ReStartRaceDeath : MonoBehaviour
{
	private GlobalSettings globalSettings;
	private GlobalFunctions GlobalFunctions;
	private InGameVehicleArray inGameVehicleArray;
	private vehicleHUD GetVehicleHUD;
	private RaceManager GetRaceManager;
	private VehicleController vehicleController;
	private ProcessWayPoint processWayPoint;
	private ManageDeath manageDeath;
	float tweenTime = 0.2f;
	GameObject Player;
	GameObject InGame;
	GameObject Nitro;
	GameObject PauseButton;
	GameObject Pause;
	GameObject BackOnTrack;
	GameObject RepairVehicle;
	
	void Awake()
	{
		Player = GameObject.Find("ManagePlayer");
		Nitro = GameObject.Find("Nitro");
		PauseButton = GameObject.Find("PauseButton");
		Pause = GameObject.Find("Pause");
		BackOnTrack = GameObject.Find("BackOnTrack");
		// GameObject.Find only returns active objects, so these panels must be active when Awake
		// runs.
		RepairVehicle = GameObject.Find("RepairVehicle");

	}
	
	// Use this for initialization
	void Start()
	{
		if (FindObjectOfType(typeof(InGameVehicleArray))) 
			inGameVehicleArray = (InGameVehicleArray)FindObjectOfType(typeof(InGameVehicleArray));
		if(FindObjectOfType(typeof(ManageDeath)))
			manageDeath = (ManageDeath)FindObjectOfType(typeof(ManageDeath));
		GameObject Vehicle = inGameVehicleArray.Vehicles[0] as GameObject;
		if(FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		vehicleController = (VehicleController) Vehicle.GetComponent(typeof(VehicleController));
		processWayPoint = (ProcessWayPoint) Vehicle.GetComponent(typeof(ProcessWayPoint));
		GetVehicleHUD = (vehicleHUD) Player.GetComponent(typeof(vehicleHUD));
		GetRaceManager = (RaceManager) Player.GetComponent(typeof(RaceManager));
		InGame = GameObject.Find("InGame");
	}
	
	// Update is called once per frame
	void Update()
	{
		// This also runs for restarts started from the pause menu. Because it repeats every frame
		// while the flag is set, several reset coroutines can start before the first one clears
		// it.
		if(GlobalSettings.ReStartRace)
		{
			vehicleController.isDying = false;
			vehicleController.isDead = false;
			GlobalSettings.PlayerDead = false;
			vehicleController.deathDrag = 0;
			processWayPoint.DeathSplineDist = 0;
			vehicleController.Damage = GlobalSettings.DamageData[GlobalSettings.VehicleChoice];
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
			transform.GetComponent<UIButtonSound>().volume = GlobalSettings.SFX;
			// Only the side panels currently shown are faded; the dollars and death panels are
			// faded every time.
			if(BackOnTrack.activeSelf) {GlobalFunctions.AlphaZero(globalSettings.BackOnTrackComponents, 0.2f, 0);}
			if(RepairVehicle.activeSelf) {GlobalFunctions.AlphaZero(globalSettings.RepairVehicleComponents, 0.2f, 0);}
			GlobalFunctions.AlphaZero(globalSettings.GoToDollarsComponents, 0.2f, 0);
			GlobalSettings.ReStartRace = true;
			InGame.SetActive(true);
			StartCoroutine("KillDeath");
			GetRaceManager.Reset(GlobalSettings.NoIntroPreCountDown);
			GlobalSettings.InFade = true;
			GlobalFunctions.AlphaZero(globalSettings.DeathComponents, 0.2f, 0);
			manageDeath.DamageCheck = 110;
		}
	}
	
	IEnumerator reset()
	{
		// Yielding a plain value resumes on the next frame, so the flag is cleared one frame
		// later.
		yield return 3;
		GlobalSettings.ReStartRace = false;
	}
	
	IEnumerator KillDeath()
	{
		yield return new WaitForSeconds(tweenTime);
		// Re-enables the collider on the object named Pause once the death screen's fade has had
		// time to finish.
		this.Pause.collider.enabled = true;
		transform.parent.gameObject.SetActive(false);
		BackOnTrack.SetActive(false);
		RepairVehicle.SetActive(false);
	}
}
