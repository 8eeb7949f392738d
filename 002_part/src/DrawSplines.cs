/*
 * In the editor, renumbers this object's child waypoints in order, turns each to face the next
 * with the last facing the first, and draws them as colored gizmo lines with a sphere on the first
 * point. When this object is named "WayPointsAI", "WayPointsOT_L" or "WayPointsOT_R", the rebuild
 * also removes WayPointData components from the children. Drawing relies on the SetLevelInfo that
 * OnEnable finds on the root. Its LoopedTrack flag decides whether the path closes and whether its
 * tail is greyed.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class DrawSplines: MonoBehaviour {

	private WayPointData wayPointData;
	private GameObject objScript;
	private SetLevelInfo setLevelInfo;

	[HideInInspector]
	public float RaceAlpha = 0.4f;
	
	[HideInInspector]
	public float CntrAlpha = 0.4f;
	
	[HideInInspector]
	public float OvtAlpha_L = 0.4f;
	
	[HideInInspector]
	public float OvtAlpha_R = 0.4f;

	private System.Collections.ArrayList PointArray = new System.Collections.ArrayList();

	[HideInInspector]
	public int ChildCount;
	private int id;
	
	private float defHeight;
	private float scale;

	[HideInInspector]
	public int PointArrayLength;


	public void OnEnable () {
		// The root object must carry a SetLevelInfo; OnDrawGizmos reads it without a null check.
		if (Application.isEditor) 
			setLevelInfo = this.transform.root.GetComponent<SetLevelInfo>();
	}


	
	// Use this for initialization
	public void Start () {
		if (Application.isEditor) defHeight = transform.position.y;

	}
	
	// Update is called once per frame
	public void Update () {

		if (Application.isEditor) {
			GameObject CurrObj = null;
			ChildCount = transform.childCount;
			
			defHeight = transform.position.y;
			
			// Rebuilds only when the child count changed, so renaming or reordering children alone
			// leaves the list as it was.
			if (PointArray.Count < ChildCount || PointArray.Count > ChildCount) {
				PointArray.Clear();
				
				for (var i = 0; i < ChildCount; i++) {
					var PointObj = transform.GetChild(i).gameObject;
					if ((transform.name == "WayPointsAI" || transform.name == "WayPointsOT_L" || transform.name == "WayPointsOT_R") && PointObj.GetComponent<WayPointData>() != null) 
						DestroyImmediate(PointObj.GetComponent<WayPointData>());


					PointObj.name = i.ToString();


					PointArray.Add(PointObj);
				}
				
				for (var i = 0; i < ChildCount; i++) {
					int NextWayPoint;
					
					if (i < (ChildCount-1) ) {
						NextWayPoint = (i+1);
					} else {
						NextWayPoint = 0;
					}
					
					var CurrPointObj = (GameObject)PointArray[i];
					var NextPointObj = (GameObject)PointArray[NextWayPoint];
					
					CurrPointObj.transform.LookAt(NextPointObj.transform);
				}
			
			
				if (PointArrayLength != ChildCount) {
					PointArrayLength = ChildCount;
				}
			} 
			
			if (PointArray.Count > 2 && CurrObj != null && CurrObj.transform.parent != null) {
				if (CurrObj.transform.parent.name == "WayPointsCntr" || CurrObj.transform.parent.name == "WayPointsAI" || CurrObj.transform.parent.name == "WayPointsOT_L" || CurrObj.transform.parent.name == "WayPointsOT_R")
					AlignWayPoints(CurrObj.transform.name);
			}
		}
	}
	
	
	
	/// <summary>
	/// Parses the given name as an index into the point list and makes the previous point face this
	/// one and this one face the next, wrapping at both ends. With 5 points, "0" makes point 4 face
	/// 0 and point 0 face 1. The name must be an integer within range.
	/// </summary>
	public void AlignWayPoints(string selection) {
		if (PointArray.Count > 2) {
			var index = int.Parse(selection);
			
			int PrevWayPoint;
			int NextWayPoint;
			
			if (index == PointArray.Count-1) NextWayPoint = 0;
			else NextWayPoint = index+1;	
			
			if (index == 0) PrevWayPoint = PointArray.Count-1;
			else PrevWayPoint = index-1;
			
			var PrevObj = (GameObject)PointArray[PrevWayPoint];
			var CurrObj = (GameObject)PointArray[index];
			PrevObj.transform.LookAt(CurrObj.transform);
			
			CurrObj = (GameObject)PointArray[index];
			var NextObj = (GameObject)PointArray[NextWayPoint];
			CurrObj.transform.LookAt(NextObj.transform);
		}
	}
	
	
	public void OnDrawGizmos() {
		if (PointArray.Count > 2) {
			GameObject CurrObj = null;
			GameObject NextObj = null;
			
			for (var i = 0; i < PointArray.Count; i++) {
				// The last index draws nothing here; the closing segment is handled after the
				// loop.
				if (i < PointArray.Count-1) {
					CurrObj = (GameObject)PointArray[i];
					NextObj = (GameObject)PointArray[(i+1)];
					
					Color Col;
					
					// Segment 0 is always red to mark the start, and the grey override below never
					// applies to it.
					if (i == 0) 
						Col = new Color(1, 0, 0, 1);
					else
					{
						// When none of the names match, the check reads the parent's name, so such
						// an object needs a parent.
						if (this.gameObject.name == "WayPointsAI") 
							Col = new Color(0, 1, 0, 1);
						else if (this.gameObject.name == "WayPointsOT_L") 
							Col = new Color(1, 1, 0, 1);
						else if (this.gameObject.name == "WayPointsOT_R") 
							Col = new Color(1, 1, 0, 1);
						else if (this.gameObject.transform.parent.name == "Route_0") 
							Col = new Color(1, 1, 1, 1);
						else 
							Col = new Color(0, 0, 1, 1);
						
						// On an open track, segments with i above Count-6 are grey. With 10 points
						// that is segments 5 to 8, the last four drawn.
						if (!setLevelInfo.LoopedTrack && i > PointArray.Count -6)
							Col = new Color(0.5f, 0.5f, 0.5f, 1);
					}
					
					Gizmos.color = Col;
					Gizmos.DrawLine (CurrObj.transform.position, NextObj.transform.position);
					
				}
			}
			
			// On a looped track, this joins the last point to the first in the last segment's
			// color. On an open track, CurrObj and NextObj still hold the final pair, so that
			// segment is drawn again.
			if (setLevelInfo.LoopedTrack) {
				CurrObj = (GameObject)PointArray[(PointArray.Count-1)];
				NextObj = (GameObject)PointArray[0];
			}
			Gizmos.DrawLine (CurrObj.transform.position, NextObj.transform.position);
			
			
			Gizmos.color = new Color(0, 1, 0, 1);
			
			for (var i = 0; i < PointArray.Count; i++) {
				var marker = (GameObject)PointArray[i];
				if (this.gameObject.transform.name == "WayPointsOT_L") 
					Gizmos.color = new Color(1, 1, 0, 1);
				else if (this.gameObject.transform.name == "WayPointsOT_R") 
					Gizmos.color = new Color(1, 1, 0, 1);
				
				// Only the first point gets a sphere of radius 1: green, or yellow for
				// WayPointsOT_L and WayPointsOT_R.
				if (i == 0) 
					Gizmos.DrawSphere(marker.transform.position, 1);
			}
		}
	}

	/// <summary>
	/// Integer-named objects come first in numeric order, then text-named ones alphabetically; each
	/// sorted name is matched back to the objects bearing it.
	/// </summary>
	public UnityScript.Lang.Array sortArray(UnityScript.Lang.Array data) {
		
		int numericName;
		var dataNum = new UnityScript.Lang.Array();
		var dataTxt = new UnityScript.Lang.Array();
		var sortedArray = new UnityScript.Lang.Array();
		
		for (var i = 0; i < data.length; i++) {
			var point = (GameObject)data[i];
			if (int.TryParse(point.name, out numericName)) {
				dataNum.Add(numericName);
			} else {
				dataTxt.Add(point.name);
			}
		}
		
		dataTxt.Sort();
		dataNum.Sort();
		
		var mergedData = dataNum.Concat(dataTxt);
		
		for (var i = 0; i < mergedData.length; i++) {
			for (var j = 0; j < data.length; j++) {
				var chkObj = (GameObject)data[j];
				if (mergedData[i].ToString() == chkObj.name) {
					sortedArray.Add(data[j]);
				}
			}
		}
		
		return sortedArray;
		
	}
}
