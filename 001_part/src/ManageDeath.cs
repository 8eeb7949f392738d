using System;
using UnityEngine;

/// <summary>
/// Watches the player car for death: lost in a death zone of the route (ProcessWayPoint.DeathZone)
/// or wrecked (Damage down to 0). On death it sets
/// PlayerDead and the car's isDying/isDead, freezes the rivals keeping their velocities (BackToTrack
/// gives them back) and shows the death screens: back on track after a fall, repair after a wreck.
/// </summary>
[Serializable]
public class ManageDeath : MonoBehaviour
{
	// The lowest Damage seen; 110 (above any health) re-arms the check after a respawn or restart.
	public float DamageCheck = 110;
	// One Vector3 per rival, index = car index - 1.
	public UnityScript.Lang.Array DirectionalVelocity = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array AngularVelocity = new UnityScript.Lang.Array();
	public float tweenTime = 0.3f;
	private GlobalSettings globalSettings;
	private InGameVehicleArray inGameVehicleArray;
	private VehicleController vehicleController;
	private ProcessWayPoint processWayPoint;
	private ExtraPoints extraPoints;
	private vehicleHUD VehicleHUD;
	private GameObject DeathScreen;
	private GameObject DeathImminent;
	private GameObject BackOnTrack;
	private GameObject RepairVehicle;
	private GameObject Pause;
	private UILabel BackTrackCost;

	public virtual void Awake()
	{
		DeathScreen = GameObject.Find("DeathScreen");
		DeathImminent = GameObject.Find("DeathImminent");
		BackOnTrack = GameObject.Find("BackOnTrack");
		RepairVehicle = GameObject.Find("RepairVehicle");
		Pause = GameObject.Find("Pause");
		BackTrackCost = (UILabel)GameObject.Find("BackTrackCost").GetComponent(typeof(UILabel));
	}

	public virtual void Start()
	{
		globalSettings = (GlobalSettings)FindObjectOfType(typeof(GlobalSettings));
		inGameVehicleArray = (InGameVehicleArray)FindObjectOfType(typeof(InGameVehicleArray));
		extraPoints = (ExtraPoints)FindObjectOfType(typeof(ExtraPoints));
		VehicleHUD = (vehicleHUD)FindObjectOfType(typeof(vehicleHUD));
		GameObject player = (GameObject)inGameVehicleArray.Vehicles[0];
		vehicleController = (VehicleController)player.GetComponent(typeof(VehicleController));
		processWayPoint = (ProcessWayPoint)player.GetComponent(typeof(ProcessWayPoint));
	}

	public virtual void Update()
	{
		if (GlobalSettings.PlayerDead || !GlobalSettings.StartRace || GlobalSettings.FinishRace || GlobalSettings.ReStartRace || GlobalSettings.Replay || vehicleController.ResetCar)
			return;
		// A new low of the car's health is checked once: nothing left is a wreck.
		if (vehicleController.Damage < DamageCheck)
		{
			DamageCheck = vehicleController.Damage;
			if (DamageCheck <= 0)
			{
				Die(false);
				return;
			}
		}
		// Past a death zone's line the warning shows (ProcessWayPoint measures it); at the zone's
		// distance or time the car is lost.
		if (processWayPoint.DeathZone)
		{
			Die(true);
			return;
		}
		bool dying = processWayPoint.DeathSplineDist > 0;
		if (dying != vehicleController.isDying)
		{
			vehicleController.isDying = dying;
			Show(DeathImminent, globalSettings.DeathImntComponents, dying);
		}
	}

	/// <summary>
	/// canReturn: a fall, the car may go back on track when the stars cover the price; else a wreck.
	/// </summary>
	public virtual void Die(bool canReturn)
	{
		GlobalSettings.PlayerDead = true;
		vehicleController.isDying = true;
		vehicleController.isDead = true;
		DirectionalVelocity.Clear();
		AngularVelocity.Clear();
		for (int i = 1; i < inGameVehicleArray.Vehicles.length; i++)
		{
			Rigidbody body = ((GameObject)inGameVehicleArray.Vehicles[i]).rigidbody;
			DirectionalVelocity.Add(body.velocity);
			AngularVelocity.Add(body.angularVelocity);
			body.isKinematic = true;
		}
		Pause.collider.enabled = false;
		VehicleHUD.InGameFade(tweenTime, 0);
		Show(DeathImminent, globalSettings.DeathImntComponents, false);
		Show(DeathScreen, globalSettings.DeathComponents, true);
		Show(canReturn ? BackOnTrack : RepairVehicle, canReturn ? globalSettings.BackOnTrackComponents : globalSettings.RepairVehicleComponents, true);
		GlobalFunctions.AlphaZero(globalSettings.GoToDollarsComponents, tweenTime, 1);
		BackTrackCost.text = processWayPoint.BackTrackValue.ToString();
		BackOnTrack.collider.enabled = extraPoints.StarsBalance + GlobalSettings.PlayerStars >= processWayPoint.BackTrackValue;
	}

	private void Show(GameObject screen, UnityScript.Lang.Array components, bool on)
	{
		if (on)
			screen.SetActive(true);
		GlobalFunctions.AlphaZero(components, on ? tweenTime : 0, on ? 1 : 0);
		if (!on)
			screen.SetActive(false);
	}
}
