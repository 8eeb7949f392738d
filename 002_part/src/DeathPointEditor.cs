/*
 * In the editor, renames this object's children and turns each to face the next one, then draws
 * red gizmo lines through them. Children under a "RoutesGroup" parent get their index as a name.
 * Under any other parent, that parent's name must parse as an integer and is added to each index.
 * OnDrawGizmos draws only the list that Update builds.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class DeathPointEditor: MonoBehaviour {

	private System.Collections.ArrayList PointArray = new System.Collections.ArrayList();
	private int ChildCount;
	private int id;
	// Use this for initialization
	public void  Start (){
	}
	
	// Update is called once per frame
	public void Update () {
		if (Application.isEditor && transform.parent != null) {
			ChildCount = transform.childCount;
			// Also rebuilds when the first child's name differs from the parent's name, because
			// under a numbered parent child 0 takes the parent's own number.
			if (PointArray.Count < ChildCount || PointArray.Count > ChildCount || (ChildCount > 0 && transform.GetChild(0).gameObject.name != transform.parent.name)) {
				PointArray.Clear ();
				for (var i = 0; i < ChildCount; i++) {
					var PointObj = transform.GetChild (i).gameObject;
					if (transform.parent.name == "RoutesGroup") {
						PointObj.name = i.ToString ();
					} else {
						var value = i + int.Parse (transform.parent.name);
						int TrueValue;
						// Wraps only once by the grandparent's child count: parent "3" with 5
						// siblings names child 2 "0" (5 equals the count) and child 3 "1" (6 minus
						// 5).
						if (value < transform.parent.parent.childCount) {
							TrueValue = value; 
						} else if (value == transform.parent.parent.childCount) {
							TrueValue = 0;
						} else {
							TrueValue = value - transform.parent.parent.childCount;
						}
						PointObj.name = TrueValue.ToString();
					}
					PointArray.Add (PointObj);
				}

				for (var i = 0; i < ChildCount; i++) {
					int NextWayPoint = 0;
					// Defaults to 0 so the last child faces the first.
					if(i < ChildCount-1 ) NextWayPoint = i+1;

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
	/// Returns integer-named objects in ascending numeric order, then the other names
	/// alphabetically, by matching each sorted name back to the objects that carry it.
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
				// Starts as the current point, so the last iteration draws a zero-length line and
				// no segment joins the last point to the first.
				var NextObj = (GameObject)PointArray[i];
				
				if (i < PointArray.Count-1) NextObj = (GameObject)PointArray[(i+1)];
				
				Gizmos.color = new Color(1, 0, 0, 1);
				Gizmos.DrawLine (CurrObj.transform.position, NextObj.transform.position);
				
			}
		}
	}
}
