/*
 * In the editor, renames this object's children 0, 1, 2 and so on in hierarchy order, turns each
 * to face the next with the last facing the first, and draws orange gizmo lines through them. The
 * rebuild runs only when the child count changes, so reordering or renaming children alone does
 * not trigger it. OnDrawGizmos reads the list that Update builds.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class DrawCameraSpline: MonoBehaviour {

	private System.Collections.ArrayList PointArray = new System.Collections.ArrayList();
	private int ChildCount;
	private int id;
	// Use this for initialization
	public void  Start (){
	}
	
	// Update is called once per frame
	public void Update () {
		if (Application.isEditor) {
			ChildCount = transform.childCount;
			// A count mismatch is the only trigger; on the first Update the empty list differs
			// from any nonzero child count.
			if (PointArray.Count < ChildCount || PointArray.Count > ChildCount) {
				PointArray.Clear ();
				for (var i = 0; i < ChildCount; i++) {
					var PointObj = transform.GetChild(i).gameObject;
					PointObj.name = i.ToString();
					PointArray.Add (PointObj);
				}
				for (var i = 0; i < ChildCount; i++) {
					int NextWayPoint;
					if(i < ChildCount-1 ) NextWayPoint = i+1;
					else NextWayPoint = 0;
					
					var CurrObj = (GameObject)PointArray[i];
					var NextObj = (GameObject)PointArray[NextWayPoint];

					CurrObj.transform.LookAt(NextObj.transform);
				}
			}
		}
	}


	public void readWayPoints() {

		var ChildCount = transform.childCount;
		var AI_WayPoints = new GameObject[ChildCount];

		if (ChildCount > 0) {
			for (var i = 0; i < ChildCount; i++) {
				AI_WayPoints[i] = transform.GetChild(i).gameObject;	
			}
			AI_WayPoints = (GameObject[])sortArray(new UnityScript.Lang.Array(AI_WayPoints)).ToBuiltin(typeof(GameObject));
			

		}
	}

	/// <summary>
	/// Orders objects by name, integers first by value and then the rest alphabetically: for
	/// example, names 10, 2 and a become 2, 10, a.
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
	

	public void OnDrawGizmos() {
		if (PointArray.Count>1) {
			for (var i = 0; i < PointArray.Count; i++) {
				var CurrObj = (GameObject)PointArray[i];
				// Starts as the current point, so the final iteration draws a zero-length line
				// instead of closing the loop.
				var NextObj = (GameObject)PointArray[i];
				
				if (i < PointArray.Count-1) NextObj = (GameObject)PointArray[(i+1)];
				
				Gizmos.color = new Color(0.91f, 0.52f, 0.167f, 1);
				Gizmos.DrawLine (CurrObj.transform.position, NextObj.transform.position);

			}
		}
	}
}
