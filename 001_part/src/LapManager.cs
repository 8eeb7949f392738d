// Behaviour (lap counting, half-lap checks, fastest lap, FinishRace) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class LapManager : MonoBehaviour
{
	public int CurrentLap;
	public bool HalfLap;
	public bool HalfLapLast;
	public float FastestLap;
	public bool NewFastLap;
}
