/*
 * Level settings read by the waypoint scripts and AI speed files.
 */
using UnityEngine;

public class SetLevelInfo: MonoBehaviour {

	public int LevelID;
	public bool LoopedTrack = true;
	
	public bool isRace = true;
	public bool ClockWise = true;
	
	public int offTrackLimit = 15;

}
