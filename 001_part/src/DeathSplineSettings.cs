// Settings of one death zone (on "WayPointsD_L" / "WayPointsD_R" under a centre waypoint), read by BuildSplineData.
using System;
using UnityEngine;

[Serializable]
public class DeathSplineSettings : MonoBehaviour
{
	public float DeathDistance;
	public float DeathTime;
	public CheckDir CheckDirection;
	public method Method;
	public activeOn ActiveOn;
	public bool IsGroundLess;
	// Star price of putting the car back on the track here.
	public float BackOnTrackValue;
}
