using System;
using UnityEngine;

/// <summary>
/// Counts the car's laps from its centre waypoint: lap 1 starts when the car first crosses the
/// start after the countdown (lap 0 before); a lap ends when the
/// car comes round to the first waypoint after passing half way (HalfLap) and the last stretch
/// (HalfLapLast). When the player car ends lap RaceManager.LapAmount the race is finished.
/// </summary>
[Serializable]
public class LapManager : MonoBehaviour
{
	public int CurrentLap;
	public bool HalfLap;
	public bool HalfLapLast;
	public float FastestLap;
	public bool NewFastLap;

	private ProcessWayPoint processWayPoint;
	private VehicleController vehicleController;
	private RaceManager raceManager;
	private float lapStart;

	public virtual void Start()
	{
		processWayPoint = (ProcessWayPoint)GetComponent(typeof(ProcessWayPoint));
		vehicleController = (VehicleController)GetComponent(typeof(VehicleController));
		raceManager = (RaceManager)FindObjectOfType(typeof(RaceManager));
	}

	public virtual void LateUpdate()
	{
		if (GlobalSettings.ReStartRace)
		{
			CurrentLap = 0;
			HalfLap = HalfLapLast = false;
		}
		if (!GlobalSettings.StartRace || GlobalSettings.Replay)
			return;
		int cd = processWayPoint.cdID[2];
		int last = processWayPoint.buildSplineData.LastWayPoint;
		// Lap 1 begins as the car crosses the start (the grid is behind it).
		if (CurrentLap == 0)
		{
			if (cd < (last + 1) / 2)
			{
				CurrentLap = 1;
				lapStart = Time.time;
			}
			return;
		}
		if (cd >= (last + 1) / 2 && cd < last)
			HalfLap = true;
		if (HalfLap && cd == last)
			HalfLapLast = true;
		if (HalfLapLast && cd == 0)
		{
			float time = Time.time - lapStart;
			if (FastestLap == 0 || time < FastestLap)
			{
				FastestLap = time;
				NewFastLap = true;
			}
			lapStart = Time.time;
			HalfLap = HalfLapLast = false;
			CurrentLap++;
			if (vehicleController.PlayerCar && CurrentLap > raceManager.LapAmount && !GlobalSettings.Record_AI)
				GlobalSettings.FinishRace = true;
		}
	}
}
