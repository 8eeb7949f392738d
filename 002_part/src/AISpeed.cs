/*
 * Holds eight per-waypoint AI speed values, each starting at 70.
 */
using UnityEngine;

public class AISpeed: MonoBehaviour {

	public float[] Speed = new float[]{70f, 70f, 70f, 70f, 70f, 70f, 70f, 70f};

}
