/*
 * Writes a default off-track reset distance into the WayPointData of every direct child, one side
 * per call.
 */
using UnityEngine;

[System.Serializable]
public class OffTrack : MonoBehaviour
{
	public float DefaultLeft = 8;
	public float DefaultRight = 8;
	
			
	void Start () 
	{
	
	}
	
	public virtual void ResetOffTrack(int id)
	{
	    for(int i = 0; i < transform.childCount; i++)
		{
	    	var trans = transform.GetChild(i);
			var go = trans.gameObject;
			WayPointData wp = null;
			wp = go.GetComponent(typeof(WayPointData)) as WayPointData;
			// Id 0 sets only left, id 1 only right; other ids change nothing.
			if(id == 0) wp.OffTrackResetLeft = DefaultLeft;
			if(id == 1) wp.OffTrackResetRight = DefaultRight;	
	    }
	}
}
