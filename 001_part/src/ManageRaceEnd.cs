/*
 * Runs the end-of-race sequence. LateUpdate waits for GlobalSettings.FinishRace. On the first
 * finished frame it banks points and stars, saves them, hands the player's car to its AI, fills
 * the results panel and fades the HUD. Over the next frames BankTimer drives a count-up of the
 * race total, ending with a sound, a SetNextRace call and the quit background being released. The
 * once flag limits the sequence to one run per finish. SetNextRace sets the next-race label,
 * colour and message from race progress, lock state and points.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class ManageRaceEnd : MonoBehaviour
{
	private InGameVehicleArray inGameVehicleArray;
	private VehicleController vehicleController;
	private GlobalFunctions GlobalFunctions;
	private LapManager lapManager;
	private vehicleHUD VehicleHUD;
	private GlobalSettings globalSettings;
	private ExtraPoints extraPoints;
	private int playerNo;
	/// <summary>
	/// Maps a race position from GetRacePosition to the index of the vehicle holding it, with four
	/// slots.
	/// </summary>
	private int[] FinishPositions = new int[4];
	public GameObject debug;
	private UILabel uiLabel;
	private UILabel nextRace;
	private UILabel raceEndInfo;
	private UILabel uiPoints;
	private UILabel TotalPoints;
	private cv getRacePosition;
	private UILabel pointsTotalTxt;
	private GameObject Player_0;
	private GameObject GoToNextShell;
	private GameObject GoToNext;
	private UISprite nextIcon;
	private GameObject DeathImminent;
	private GameObject RaceEndInfo;
	private GameObject quitBG;
	private GameObject RaceEnd;
	private GameObject PointsDisplay;
	private Color Colour;
	private string StatusInfo;
	[HideInInspector]
	public string Status;
	public float tweenTime = 0.5f;
	[HideInInspector]
	public float BankTimer = 5f;
	private int TempPoints;
	private float RacePointsAll;
	private bool once;
	[HideInInspector]
	public bool DoubleDollarNew;
	/// <summary>
	/// Time of the last tick sound, used to space ticks 0.07 s apart.
	/// </summary>
	private float startTime;
	private int Mutli = 1;
	public AudioSource audio1;
	public AudioSource audio2;

	public virtual void Awake()
	{
		DeathImminent = GameObject.Find("DeathImminent");
		GoToNextShell = GameObject.Find("GoToNextShell");
		GoToNext = GameObject.Find("GoToNext");
		RaceEndInfo = GameObject.Find("RaceEndInfo");
		RaceEnd = GameObject.Find("RaceEnd");
		PointsDisplay = GameObject.Find("HUD_Points");
		// Each object is found by name, so all of them must be in the scene when Awake runs.
		uiPoints = (UILabel)PointsDisplay.GetComponent(typeof(UILabel));
		nextRace = (UILabel)GoToNext.GetComponent(typeof(UILabel));
		raceEndInfo = (UILabel)RaceEndInfo.GetComponent(typeof(UILabel));
		nextIcon = (UISprite)GameObject.Find("GoToNextIcon").GetComponent(typeof(UISprite));
		pointsTotalTxt = (UILabel)GameObject.Find("PointsTotalTxt").GetComponent(typeof(UILabel));
		quitBG = GameObject.Find("QuitBG");
	}

	public virtual void Start()
	{
		// The third and fourth AudioSource on this object are used, so it needs at least four.
		Component[] components = GetComponents(typeof(AudioSource));
		audio1 = (AudioSource)components[2];
		audio2 = (AudioSource)components[3];
		audio1.volume = GlobalSettings.SFX;
		audio2.volume = GlobalSettings.SFX;
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
		if (UnityEngine.Object.FindObjectOfType(typeof(ExtraPoints)))
		{
			extraPoints = (ExtraPoints)UnityEngine.Object.FindObjectOfType(typeof(ExtraPoints));
		}
		if (UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)))
		{
			inGameVehicleArray = (InGameVehicleArray)UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray));
			playerNo = inGameVehicleArray.Vehicles.length;
		}
		// Vehicle 0 is the player; its controller and lap manager are read from it.
		Player_0 = (GameObject)RuntimeServices.Coerce(inGameVehicleArray.Vehicles[0], typeof(GameObject));
		vehicleController = (VehicleController)Player_0.GetComponent(typeof(VehicleController));
		lapManager = (LapManager)Player_0.GetComponent(typeof(LapManager));
		getRacePosition = (cv)gameObject.transform.GetComponent(typeof(cv));
		VehicleHUD = (vehicleHUD)gameObject.transform.GetComponent(typeof(vehicleHUD));
	}

	public virtual void LateUpdate()
	{
		GameObject child = default(GameObject);
		GameObject raceEndComponent = default(GameObject);
		// Clearing once after FinishRace goes false lets a later finish run the sequence again.
		if (!GlobalSettings.FinishRace && once)
		{
			once = false;
		}
		if (GlobalSettings.FinishRace && !once && !GlobalSettings.Record_AI)
		{
			// Setting this to 0 starts the count-up below in this same call.
			BankTimer = 0f;
			vehicleController.NitroON = false;
			if (vehicleController.Reset)
			{
				vehicleController.ResetOff();
				vehicleController.Reset = false;
			}
			for (int i = 0; i < inGameVehicleArray.Vehicles.length; i++)
			{
				// For example, if vehicle 2 is in position 0, FinishPositions[0] becomes 2.
				FinishPositions[getRacePosition.GetRacePosition(i)] = i;
			}
			child = null;
			raceEndComponent = null;
			RacePointsAll = 0f;
			GlobalSettings.PlayerStars = extraPoints.StarsBalance + GlobalSettings.PlayerStars;
			// The race total is the table value for this race, difficulty and player position,
			// plus slide and air bonuses, such as 500 + 120 + 80 = 700.
			RacePointsAll = GlobalSettings.RacePoints[(int)GlobalSettings.CurrentRace][(int)GlobalSettings.LevelDifficulty][getRacePosition.playerPos] + extraPoints.PowerSlidePoints + extraPoints.AirTimePoints;
			TempPoints = GlobalSettings.PlayerPoints;
			// The float sum is truncated back to int when added to the balance.
			GlobalSettings.PlayerPoints = (int)((float)GlobalSettings.PlayerPoints + RacePointsAll);
			pointsTotalTxt.text = "Total For This Race";
			GlobalFunctions.SetSecureInt("PlayerS", GlobalSettings.PlayerStars);
			GlobalFunctions.SetSecureInt("PlayerP", GlobalSettings.PlayerPoints);
			GlobalSettings.DamageData[(int)GlobalSettings.VehicleChoice] = vehicleController.Damage;
			GlobalFunctions.SaveArray("DamageData", (UnityScript.Lang.Array)GlobalSettings.DamageData, true);
			uiPoints.text = "$" + GlobalSettings.PlayerPoints.ToString();
			// The AI takes over the player's car after the finish.
			vehicleController.PlayerCar = false;
			((AI_Driver)Player_0.GetComponent(typeof(AI_Driver))).enabled = true;
			RaceEnd.gameObject.SetActive(true);
			// In a race, SetNextRace runs here and again when the count-up ends.
			if (LevelInfo.isRace)
			{
				SetNextRace();
			}
			VehicleHUD.InGameFade(tweenTime, 0f);
			VehicleHUD.PauseFade(tweenTime, 0f);
			// The quit background gets a collider and 0.2 alpha during the count-up; both are
			// undone when it ends.
			quitBG.collider.enabled = true;
			TweenAlpha.Begin(quitBG, tweenTime, 0.2f);
			if (DeathImminent.activeSelf)
			{
				GlobalFunctions.AlphaZero(globalSettings.DeathImntComponents, tweenTime, 0);
			}
			GlobalFunctions.AlphaZero(globalSettings.RaceEndComponents, tweenTime, 1);
			GlobalFunctions.AlphaZero(globalSettings.GoToDollarsComponents, tweenTime, 1);
			// Race-end components are matched by name, and each matched child label gets its
			// value.
			for (int i = 0; i < globalSettings.RaceEndComponents.length; i++)
			{
				raceEndComponent = (GameObject)RuntimeServices.Coerce(globalSettings.RaceEndComponents[i], typeof(GameObject));
				if (raceEndComponent.name == "PointsAvailable")
				{
					for (int j = 0; j < raceEndComponent.transform.childCount; j++)
					{
						child = ((Transform)raceEndComponent.transform.GetChild(j)).gameObject;
						if (child.name == "Points")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = "$0";
							// The count-up writes to this label, so a PointsAvailable component
							// with a Points child must exist.
							TotalPoints = (UILabel)child.GetComponent(typeof(UILabel));
						}
					}
				}
				if (raceEndComponent.name == "AirTime")
				{
					for (int j = 0; j < raceEndComponent.transform.childCount; j++)
					{
						child = ((Transform)raceEndComponent.transform.GetChild(j)).gameObject;
						if (child.name == "Points")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = "$" + extraPoints.AirTimePoints.ToString();
						}
					}
				}
				if (raceEndComponent.name == "PowerSlide")
				{
					for (int j = 0; j < raceEndComponent.transform.childCount; j++)
					{
						child = ((Transform)raceEndComponent.transform.GetChild(j)).gameObject;
						if (child.name == "Points")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = "$" + extraPoints.PowerSlidePoints.ToString();
						}
					}
				}
				if (raceEndComponent.name == "Collected")
				{
					for (int j = 0; j < raceEndComponent.transform.childCount; j++)
					{
						child = ((Transform)raceEndComponent.transform.GetChild(j)).gameObject;
						if (child.name == "Collect")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = extraPoints.CollectedStars.ToString();
						}
						if (child.name == "Spent")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = extraPoints.SpentStars.ToString();
						}
					}
				}
				// The first Vehicles.length components act as result rows: row i shows the driver
				// in position i and the table points for position i.
				if (i < inGameVehicleArray.Vehicles.length)
				{
					for (int j = 0; j < raceEndComponent.transform.childCount; j++)
					{
						child = ((Transform)raceEndComponent.transform.GetChild(j)).gameObject;
						if (child.name == "name")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = GlobalSettings.DriverNames[FinishPositions[i]].ToString();
						}
						if (child.name == "Points")
						{
							((UILabel)child.GetComponent(typeof(UILabel))).text = "$" + GlobalSettings.RacePoints[GlobalSettings.CurrentRace][GlobalSettings.LevelDifficulty][i].ToString();
						}
					}
				}
			}
			once = true;
			audio1.volume = GlobalSettings.SFX;
			audio2.volume = GlobalSettings.SFX;
		}
		// Timeline: nothing for the first second, a count-up from 1 to 2.5 s, then the exact
		// total.
		if (!(BankTimer >= 5f))
		{
			BankTimer += Time.deltaTime;
			if (BankTimer > 1f)
			{
				if (BankTimer < 2.5f)
				{
					// The lerp fraction is (t - 1) / 1.5, rising from 0 at 1 s to the whole total
					// at 2.5 s; the exact total is written in the else branch.
					TotalPoints.text = "$" + Mathf.Floor(Mathf.Lerp(0f, RacePointsAll, (BankTimer - 1f) / 1.5f)).ToString();
					// A tick plays once 0.07 s or more has passed since the previous tick, and the
					// clock restarts.
					float intervalsSinceTick = (Time.time - startTime) / 0.07f;
					if (!(intervalsSinceTick < 1f))
					{
						startTime = Time.time;
						audio1.Play();
					}
				}
				else
				{
					TotalPoints.text = "$" + RacePointsAll.ToString();
					audio2.Play();
					TempPoints = GlobalSettings.PlayerPoints;
					SetNextRace();
					// Returning the timer to 5 stops the count-up until the next finish.
					BankTimer = 5f;
					quitBG.collider.enabled = false;
					TweenAlpha.Begin(quitBG, 0.1f, 0f);
				}
			}
		}
	}

	public virtual void SetNextRace()
	{
		// Race info is only built while progress is below the last race index; otherwise only the
		// colour is set and StatusInfo keeps its previous text.
		if (GlobalSettings.RaceProgress < GlobalSettings.NoOfRaces - 1)
		{
			// Progress is raised to the current race, never lowered, and saved.
			if (GlobalSettings.RaceProgress < GlobalSettings.CurrentRace)
			{
				GlobalSettings.RaceProgress = GlobalSettings.CurrentRace;
				GlobalFunctions.SetSecureInt("RaceProgress", GlobalSettings.RaceProgress);
			}
			// A RaceLocked entry of 0 announces the next race as unlocked and enables the next
			// button.
			if (GlobalSettings.RaceLocked[(int)(GlobalSettings.CurrentRace + 1U)] == 0)
			{
				StatusInfo = GlobalSettings.RaceTitles[(int)(GlobalSettings.CurrentRace + 1U)] + " is unlocked and is your next race";
				GoToNextShell.collider.enabled = true;
				Colour = new Color(0.94f, 0.56f, 0f, 1f);
			}
			else if (!(GlobalSettings.RaceValues[GlobalSettings.CurrentRace + 1] > GlobalSettings.PlayerPoints))
			{
				// Points equal to or above the next race's value also enable it; for example, a
				// value of 1000 with 1000 points passes.
				GoToNextShell.collider.enabled = true;
				Colour = new Color(0.94f, 0.56f, 0f, 1f);
				StatusInfo = "Well Done " + GlobalSettings.DriverNames[0] + " you have enough $ to race " + GlobalSettings.RaceTitles[(int)(GlobalSettings.CurrentRace + 1U)];
			}
			else
			{
				GoToNextShell.collider.enabled = false;
				Colour = new Color(0.3f, 0.3f, 0.3f, 1f);
				// For example, a value of 1500 with 1200 points gives a shortfall of 300.
				string shortfall = (GlobalSettings.RaceValues[GlobalSettings.CurrentRace + 1] - GlobalSettings.PlayerPoints).ToString();
				StatusInfo = "Sorry " + GlobalSettings.DriverNames[0] + " you need $" + shortfall + " to unlock " + GlobalSettings.RaceTitles[(int)(GlobalSettings.CurrentRace + 1U)];
			}
		}
		else
		{
			Colour = new Color(0.94f, 0.56f, 0f, 1f);
		}
		// The second-to-last race is labelled "Final Race", the last one "First Race", and any
		// other "Next Race".
		if (GlobalSettings.CurrentRace == GlobalSettings.NoOfRaces - 2)
		{
			Status = "Final Race";
		}
		else if (GlobalSettings.CurrentRace == GlobalSettings.NoOfRaces - 1)
		{
			Status = "First Race";
		}
		else
		{
			Status = "Next Race";
		}
		nextRace.text = Status;
		nextRace.color = Colour;
		nextIcon.color = Colour;
		raceEndInfo.text = StatusInfo;
	}

	public virtual System.Collections.IEnumerator PlayDouble()
	{
		// A coroutine that waits one clip length of audio2 and then plays it again; it runs only
		// when started as a coroutine.
		yield return new WaitForSeconds(audio2.clip.length);
		audio2.Play();
	}

	public virtual void Main()
	{
	}
}
