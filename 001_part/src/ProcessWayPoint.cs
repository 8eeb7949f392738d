// Behaviour (progress along the spline, off-track and death zones, respawn pose) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class ProcessWayPoint : MonoBehaviour
{
	// [2] is the current centre waypoint, [3] the AI waypoint.
	public int[] cdID = new int[4];
	public float dynDist_c;
	public BuildSplineData buildSplineData;
	public float[,,] DeathSplinesData;
	public float DeathSplineDist;
	public float BackTrackValue;
	public float OT_ZLocalL;
	public float OT_ZLocalR;
	public float OT_ZLocalC;
	public float Dynamic_Extent;
	public bool offTrackReset;
	public float off_center;
	public float OffTrackDistance;
	public float optimumDist;

	public virtual void SetSafeWayPoint()
	{
	}

	public virtual float resetAngle()
	{
		return 0;
	}

	public virtual Vector3 resetPos()
	{
		return default(Vector3);
	}
}
