/*
 * Scores bonus points for the player's vehicle during a race (power slides, air time, race-line
 * hits and star balance) and shows them on HUD labels. Awake finds the HUD objects by name, and
 * Start then reads their UILabel components, so Start depends on Awake having filled the display
 * arrays. Start also takes the first vehicle from InGameVehicleArray and keeps its controller,
 * waypoint and surface components. Each Update reloads bend and slide flags when the waypoint
 * index changes, accrues points, and fades HUD items with TweenAlpha. LateUpdate clears the
 * counters and labels while GlobalSettings.ReStartRace is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using Object=UnityEngine.Object;

[System.Serializable]
public class ExtraPoints : MonoBehaviour
{
	private InGameVehicleArray inGameVehicleArray;

	private VehicleController vehicleController;
	private WayPointData wayPointData;
	private ProcessWayPoint processWayPoint;

	private float changewaypoint;

	private bool RecordBendData;
	private bool RecordPowerSlide;

	private GameObject Player_0;

	private float alpha = 0.4f;

	[HideInInspector]
	public int CollectedStars = 0;
	[HideInInspector]
	public int CollectedStarsTemp = 0;
	[HideInInspector]
	public int StarsBalance = 0;
	private int CollectCheck = 0;

	[HideInInspector]
	public int AirTimePoints = 0;
	[HideInInspector]
	public int PowerSlidePoints = 0;
	[HideInInspector]
	public int SpentStars = 0;

	public AnimationCurve HieghtPoints = new AnimationCurve(new Keyframe(0, 15), new Keyframe(15, 35));
	
	public int RaceLinePoints = 0;

	float PStimer;
	float ATtimer;
	float CStimer;
	float CPtimer;

	GameObject[] AirTimeDisplay;
	GameObject[] PowerSlideDisplay;
	GameObject[] CollectDisplay;
	GameObject PointsDisplay;

	UILabel uiAirTime;
	UILabel uiPowerSlide;
	UILabel uiRaceLine;
	UILabel uiCollect;
	UILabel uiPoints;

	bool ATonce;
	bool RLonce;
	bool PSonce;

	SurfaceManger surfaceManger;
	float OffTrackDistance;
	
	int SplineOnce;
	
	public virtual void Awake()
	{
		AirTimeDisplay = new GameObject[2];
		PowerSlideDisplay = new GameObject[2];
		CollectDisplay = new GameObject[2];

		AirTimeDisplay[0] = GameObject.Find ("HUD_AirTime");
		AirTimeDisplay[1] = GameObject.Find ("HUD_AirTimeIcon");
		
		PowerSlideDisplay[0] = GameObject.Find ("HUD_PowerSlide");
		PowerSlideDisplay[1] = GameObject.Find ("HUD_PowerSideIcon");
		
		CollectDisplay[0] = GameObject.Find ("HUD_Collect");
		CollectDisplay[1] = GameObject.Find ("HUD_CollectIcon");
		
		PointsDisplay = GameObject.Find ("HUD_Points");
	}

	public virtual void Start()
	{
		if (FindObjectOfType(typeof(InGameVehicleArray)))
		{
			inGameVehicleArray = (InGameVehicleArray) FindObjectOfType(typeof(InGameVehicleArray));
		}
		// Entry 0 of Vehicles is treated as the player, and every later component lookup reads
		// from this object.
		Player_0 = (GameObject) inGameVehicleArray.Vehicles[0];
		vehicleController = (VehicleController) Player_0.transform.GetComponent(typeof(VehicleController));

		processWayPoint = (ProcessWayPoint) Player_0.GetComponent(typeof(ProcessWayPoint));
		surfaceManger = (SurfaceManger) Player_0.GetComponent(typeof(SurfaceManger));
		
		// Seeding with the current index means Update reloads the row flags only after the vehicle
		// reaches a different waypoint.
		changewaypoint = processWayPoint.cdID[2];

		uiAirTime = (UILabel) AirTimeDisplay[0].GetComponent(typeof(UILabel));
		uiPowerSlide = (UILabel) PowerSlideDisplay[0].GetComponent(typeof(UILabel));
		uiCollect = (UILabel) CollectDisplay[0].GetComponent(typeof(UILabel));
		uiPoints = (UILabel) PointsDisplay.GetComponent(typeof(UILabel));

		uiAirTime.text = "$0";
		uiPowerSlide.text = "$0";
		uiCollect.text = GlobalSettings.PlayerStars.ToString();
		uiPoints.text = "$" + GlobalSettings.PlayerPoints.ToString();

		AirTimeAlpha(0f, alpha);
		PowerSlideAlpha(0f, alpha);
	}

	public virtual void Update()
	{
		if (!vehicleController.PlayerCar || vehicleController.isDead)
		{
			return;
		}
		// Column 3 gates an update of OffTrackDistance from column 2. Columns 5 and 6 change their
		// flags only on an exact 1 or 0, so any other value keeps the previous flag.
		if (processWayPoint.cdID[2] != changewaypoint)
		{
			if (processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],3] > 0)
			{
				OffTrackDistance = processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],2];
			}
			if (processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],5] == 1)
			{
				RecordBendData = true;
			}
			else if (processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],5] == 0)
			{
				RecordBendData = false;
			}
			if (processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],6] == 1)
			{
				RecordPowerSlide = true;
			}
			else if (processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],6] == 0)
			{
				RecordPowerSlide = false;
			}
			changewaypoint = processWayPoint.cdID[2];
		}
		if (RecordPowerSlide == true)
		{
			if (PowerSlide() && vehicleController.MPH > 20 && !surfaceManger.OffTrack)
			{
				// At 60 fps deltaTime is about 0.0167, which adds 0.1 per frame or about 6 points
				// per second. PStimer is kept between slides, so points keep adding up until a
				// restart or ResetPowerSlide.
				PStimer += (Time.deltaTime * 6) % 10f;
				PowerSlidePoints = (int) Mathf.Round(PStimer);
				uiPowerSlide.text = "$" + PowerSlidePoints.ToString();
				// PSonce makes the fade-in happen once per slide. The branches below dim the
				// display back to alpha (0.4) when the slide ends or recording stops.
				if (PSonce == false)
				{
					PowerSlideAlpha(0.3f, 1f);
					PSonce = true;
				}
			}
			else if (PSonce)
			{
				PowerSlideAlpha(1f, alpha);
				PSonce = false;
			}
		}
		else if (PSonce)
		{
			PowerSlideAlpha(1f, alpha);
			PSonce = false;
		}
		// This runs only when StarsBalance differs from the last shown value, so changing
		// CollectedStars alone triggers nothing. The balance is then recomputed as CollectedStars
		// minus SpentStars and shown added to the saved PlayerStars.
		if (StarsBalance != CollectCheck)
		{
			StarsBalance = (CollectedStars - SpentStars);
			uiCollect.text = (StarsBalance+GlobalSettings.PlayerStars).ToString();
			CollectedStarsAlpha(0.3f, 1f);
			CollectCheck = StarsBalance;
			// A nonzero CStimer starts a short flash. It counts up by deltaTime, and once it
			// passes 0.3 s the stars dim and the timer returns to 0.
			CStimer = 0.01f;
		}
		if (CStimer > 0)
		{
			CStimer += Time.deltaTime;
			if (CStimer > 0.3f)
			{
				CollectedStarsAlpha(1f, alpha);
				CStimer = 0;
			}
		}
		// RLonce stops a second coroutine from starting until the running one finishes, so one
		// race-line point is added per wait while the car is within 0.8 of the optimum line on a
		// bend.
		if (RecordBendData && processWayPoint.optimumDist < 0.8f)
		{
			if (RLonce == false)
			{
				StartCoroutine("RLPoints");
				RLonce = true;
			}
		}
		if (AirTime() && GlobalSettings.StartRace)
		{
			// The curve runs from 15 points per second at CarTrackZ 0 to 35 at 15. With flat end
			// tangents, 7.5 gives 25.
			ATtimer  += Time.deltaTime * HieghtPoints.Evaluate(vehicleController.CarTrackZ);
			AirTimePoints = (int) Mathf.Round(ATtimer);
			uiAirTime.text = "$" + AirTimePoints.ToString();
			if (ATonce == false)
			{
				AirTimeAlpha(0.3f, 1f);
				ATonce = true;
			}
		}
		else if (!AirTime() && ATonce)
		{
			AirTimeAlpha(1f, alpha);
			ATonce = false;
		}
	}

	public virtual void LateUpdate()
	{
		// RaceLinePoints and OffTrackDistance are not cleared here.
		if (GlobalSettings.ReStartRace == true)
		{
			PStimer = 0;
			PowerSlidePoints = 0;
			CollectedStars = 0;
			CollectedStarsTemp = 0;
			SpentStars = 0;
			StarsBalance = 0;
			CollectCheck = 0;
			uiPowerSlide.text = "$0";

			ATtimer = 0;
			AirTimePoints = 0;
			uiAirTime.text = "$0";
			uiCollect.text = GlobalSettings.PlayerStars.ToString();
		}
	}

	public virtual bool AirTime()
	{
		// This compares against processWayPoint's own OffTrackDistance, not this class's field.
		if (vehicleController.carTrackZO > 1 && !vehicleController.isGrounded && processWayPoint.off_center < processWayPoint.OffTrackDistance)
		{
			return true;
		}
		return false;
	}

	public virtual bool PowerSlide()
	{
		if ((vehicleController.RearSlipLeft.SideSlip || vehicleController.RearSlipRight.SideSlip))
		{
			return true;
		}
		return false;
	}

	public virtual IEnumerator RLPoints()
	{
		yield return new WaitForSeconds(0.01f);
		// Clearing RLonce after the increment lets Update start the next award.
		RaceLinePoints = RaceLinePoints + 1;
		RLonce = false;
	}

	public virtual void AirTimeAlpha(float Duration, float alpha)
	{
		for (int i = 0; i < AirTimeDisplay.Length; i++)
		{
			TweenAlpha.Begin(AirTimeDisplay[i],Duration,alpha);
		}
	}

	public virtual void PowerSlideAlpha(float Duration, float alpha)
	{
		for (int i = 0; i < PowerSlideDisplay.Length; i++)
		{
			TweenAlpha.Begin(PowerSlideDisplay[i],Duration,alpha);
		}
	}

	/// <summary>
	/// Update calls this with (0.3, 1) to flash the star items and with (1, alpha) to dim them.
	/// </summary>
	public virtual void CollectedStarsAlpha(float Duration, float alpha)
	{
		for (int i = 0; i < AirTimeDisplay.Length; i++)
		{
			TweenAlpha.Begin(CollectDisplay[i],Duration,alpha);
		}
	}

	public virtual void ResetAirTime(int To)
	{
		// Accrual continues from To, because Update adds to ATtimer rather than replacing it.
		ATtimer = To;
		AirTimePoints = To;
		uiAirTime.text = "$" + To.ToString();
	}

	public virtual void ResetPowerSlide(int To)
	{
		PStimer = To;
		PowerSlidePoints = To;
		uiPowerSlide.text = "$" + To.ToString();
	}
	public virtual void Main()
	{
	}
}
