using System;
using UnityEngine;

/// <summary>
/// The car's place on its route (the BuildSplineData of Route_<Route>): for each line of the route
/// the segment the car is on (cdID: [0] left edge, [1] right edge, [2] centre, [3] AI line), how far
/// along the centre segment it is, its side offsets, the off-track and death-zone state, and where
/// to put it back on a reset. Off-track lines (WayPointsOT_L/R) are the track's edges.
/// </summary>
[Serializable]
public class ProcessWayPoint : MonoBehaviour
{
	// The route this car follows (0 = Route_0, 1 = Route_1).
	public int Route;
	// [2] is the current centre waypoint, [3] the AI waypoint.
	public int[] cdID = new int[4];
	public float dynDist_c;
	public BuildSplineData buildSplineData;
	public float[,,] DeathSplinesData;
	// Inside an active death zone: the distance past its line (zone method UseDistance) or the
	// seconds spent past it (UseTimer); 0 outside.
	public float DeathSplineDist;
	// True while DeathSplineDist has reached the zone's DeathDistance / DeathTime: the car is lost.
	public bool DeathZone;
	public float BackTrackValue;
	public float OT_ZLocalL;
	public float OT_ZLocalR;
	public float OT_ZLocalC;
	public float Dynamic_Extent;
	public bool offTrackReset;
	public float off_center;
	public float OffTrackDistance;
	public float optimumDist;

	private VehicleController vehicleController;
	// Which VectorData column each cdID entry follows.
	private static readonly int[] Lines = { 2, 1, 3, 0 };

	public virtual void Start()
	{
		vehicleController = (VehicleController)GetComponent(typeof(VehicleController));
		buildSplineData = GlobalFunctions.SetRoute(Route);
		DeathSplinesData = buildSplineData.DeathSplinesData;
		Update();
	}

	public virtual void Update()
	{
		int count = buildSplineData.WayPointCount;
		if (count < 2)
			return;
		Vector3 p = new Vector3(transform.position.x, 0, transform.position.z);
		float[] side = new float[4];
		for (int k = 0; k < 4; k++)
		{
			float along;
			cdID[k] = Nearest(Lines[k], p, out along, out side[k]);
			if (k == 2)
				dynDist_c = along;
		}
		int cd = cdID[2];
		OT_ZLocalC = side[2];
		off_center = Mathf.Abs(OT_ZLocalC);
		OT_ZLocalL = side[0];
		OT_ZLocalR = -side[1];
		optimumDist = Mathf.Abs(side[3]);
		// The footprint across the track: the car's half width and half length seen at its angle
		// to the centre heading.
		if (vehicleController)
		{
			float a = Mathf.DeltaAngle(buildSplineData.RotationData[cd, 0], transform.eulerAngles.y) * Mathf.Deg2Rad;
			Dynamic_Extent = Mathf.Abs(vehicleController.OT_Extents.x * Mathf.Cos(a)) + Mathf.Abs(vehicleController.OT_Extents.y * Mathf.Sin(a));
		}
		// Off-track reset: further past an edge than that waypoint's reset distance (columns 8, 9).
		float[,] c = buildSplineData.CenterData;
		bool left = OT_ZLocalC < 0;
		float edge = left ? OT_ZLocalC - OT_ZLocalL : OT_ZLocalC + OT_ZLocalR;
		OffTrackDistance = Mathf.Abs(edge) + c[cd, left ? 8 : 9];
		offTrackReset = off_center > OffTrackDistance;
		DeathCheck(cd);
	}

	/// <summary>The segment of the line (VectorData column) nearest to p; along is the distance
	/// from its first point, side the offset to its right.</summary>
	private int Nearest(int line, Vector3 p, out float along, out float side)
	{
		Vector2[,] v = buildSplineData.VectorData;
		int count = buildSplineData.WayPointCount;
		int best = 0;
		float bestDist = float.MaxValue;
		along = side = 0;
		for (int i = 0; i < count; i++)
		{
			Vector3 a = Flat(v[i, line]);
			Vector3 d = Flat(v[(i + 1) % count, line]) - a;
			float len = d.magnitude;
			if (len < 0.001f)
				continue;
			d /= len;
			Vector3 rel = p - a;
			float t = Mathf.Clamp(Vector3.Dot(rel, d), 0, len);
			float dist = (rel - d * t).magnitude;
			if (dist < bestDist)
			{
				bestDist = dist;
				best = i;
				along = t;
				side = rel.x * d.z - rel.z * d.x;
			}
		}
		return best;
	}

	/// <summary>A route point (x, z) on the ground plane.</summary>
	public static Vector3 Flat(Vector2 v)
	{
		return new Vector3(v.x, 0, v.y);
	}

	/// <summary>The death zones (left, right) on this waypoint that count at this difficulty.</summary>
	private void DeathCheck(int cd)
	{
		float past = 0;
		int zone = -1;
		for (int s = 0; s < 2; s++)
		{
			if (DeathSplinesData[cd, s, 5] < 0 || DeathSplinesData[cd, s, 4] > GlobalSettings.LevelDifficulty)
				continue;
			Vector3 d = buildSplineData.DeathSplines[cd, s];
			Vector3 right = Quaternion.Euler(0, buildSplineData.DeathSplinesRot[cd, s], 0) * Vector3.right;
			float h = Vector3.Dot(transform.position - d, right) * (s == 0 ? -1 : 1);
			float v = d.y - transform.position.y;
			float dir = DeathSplinesData[cd, s, 2];
			float p = dir == 0 ? v : dir == 1 ? h : Mathf.Max(h, v);
			if (p > 0 && p >= past)
			{
				past = p;
				zone = s;
			}
		}
		DeathZone = false;
		if (zone < 0)
		{
			DeathSplineDist = 0;
			return;
		}
		BackTrackValue = DeathSplinesData[cd, zone, 7];
		bool timer = DeathSplinesData[cd, zone, 3] == 1;
		DeathSplineDist = timer ? DeathSplineDist + Time.deltaTime : past;
		DeathZone = DeathSplineDist >= DeathSplinesData[cd, zone, timer ? 1 : 0];
	}

	/// <summary>Steps back to the nearest waypoint that is not in a groundless death zone.</summary>
	public virtual void SetSafeWayPoint()
	{
		int count = buildSplineData.WayPointCount;
		for (int i = 0; i < count; i++)
		{
			int cd = (cdID[2] - i + count) % count;
			if (DeathSplinesData[cd, 0, 6] == 0 && DeathSplinesData[cd, 1, 6] == 0)
			{
				cdID[2] = cd;
				return;
			}
		}
	}

	public virtual float resetAngle()
	{
		return buildSplineData.RotationData[cdID[2], 0];
	}

	/// <summary>The centre waypoint, a little above the track found below it.</summary>
	public virtual Vector3 resetPos()
	{
		Vector2 c = buildSplineData.VectorData[cdID[2], 3];
		Vector3 pos = new Vector3(c.x, transform.position.y, c.y);
		RaycastHit hit;
		if (Physics.Raycast(new Ray(pos + Vector3.up * 50, -Vector3.up), out hit, 100, (int)vehicleController.TrackLayers))
			pos.y = hit.point.y + 0.5f;
		return pos;
	}
}
