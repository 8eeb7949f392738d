/*
 * Saves the AISpeed values of two AI routes' waypoints to text files and loads them back, one file
 * per level type, level ID and route. Saving happens in edit mode when a route's child count
 * changes, on application quit, and when PlayModeChanged is called while playing. Called outside
 * play mode, PlayModeChanged loads the files instead. Both directions order waypoints with
 * sortArray, so the n-th group in a file belongs to the n-th point by numeric name.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Set_AI_Data: MonoBehaviour {

	public GameObject Route_0_AI;
	public GameObject Route_1_AI;

	[System.NonSerialized]
	public static int[] RouteArrayLength = new int[]{-1, -1};

    [HideInInspector]
	public int PointArrayLength;
	private int ChildCount;

	private SetLevelInfo setLevelInfo;
	private DrawSplines drawSplines;

	// Update is called once per frame
	public void Update () { 

		if (Application.isEditor) {
			if (!Application.isPlaying) {
                // Route_0_AI must be assigned, because unlike route 1 it is not checked for null.
                if (RouteArrayLength[0] < 0) RouteArrayLength[0] = Route_0_AI.transform.childCount;
                if (RouteArrayLength[0] > 0 && RouteArrayLength[0] != Route_0_AI.transform.childCount) {
					RouteArrayLength[0] = Route_0_AI.transform.childCount;
					ArrayToTxt("0", Route_0_AI);
				}
				
                if (RouteArrayLength[1] < 0 && Route_1_AI != null) RouteArrayLength[1] = Route_1_AI.transform.childCount;
                if (RouteArrayLength[1] > 0 && Route_1_AI != null && RouteArrayLength[1] != Route_1_AI.transform.childCount) {
					RouteArrayLength[1] = Route_1_AI.transform.childCount;
					ArrayToTxt("1", Route_1_AI);
				}
			}
		}
	}
	
	public void OnApplicationQuit() {
		if (Application.isEditor) {
            ArrayToTxt("0", Route_0_AI);
            ArrayToTxt("1", Route_1_AI);
		}
	}
	
	
	public void PlayModeChanged() {
		
		if (Application.isEditor) {
			
			if (Application.isPlaying) {
				ArrayToTxt("0", Route_0_AI);
				ArrayToTxt("1", Route_1_AI);
			} else {
				TxtToArray("0", Route_0_AI);
				TxtToArray("1", Route_1_AI);
			}
		}
	}


	public void ArrayToTxt(string RouteID, GameObject RouteAI) {
        // Returns without touching any file when the route is missing or has no points.
        if (RouteAI == null || RouteAI.transform.childCount == 0) return;

		setLevelInfo = this.transform.GetComponent<SetLevelInfo>();
		
		AISpeed aiSpeed = null;
		string writeData = null;
		
		ChildCount = RouteAI.transform.childCount;
		
		var AI_WayPoints = new GameObject[ChildCount];

		for (var c = 0; c < ChildCount; c++) AI_WayPoints[c] = RouteAI.transform.GetChild(c).gameObject;
		
		AI_WayPoints = (GameObject[])sortArray(new UnityScript.Lang.Array(AI_WayPoints)).ToBuiltin(typeof(GameObject));
		

        // Builds the text from the back. A point with speeds 70 and 80 gives "70~80" once the
        // trailing "~" is cut, and two points give "70~80|60~65" once the final "|" is cut. Every
        // waypoint needs an AISpeed with at least one value.
        for (var i = ChildCount; i > 0; i--) {
			aiSpeed = AI_WayPoints[i-1].transform.GetComponent<AISpeed>();
			var txtData = string.Empty;

			for (var x = aiSpeed.Speed.Length; x > 0;x-- ) {
				txtData = aiSpeed.Speed[x-1].ToString() + "~" + txtData;
			}
			txtData = txtData.Substring(0, txtData.Length-1);
			
			// On the first pass writeData is null, which concatenates as an empty string.
			writeData = txtData + "|" + writeData;
		}
		writeData = writeData.Substring(0, writeData.Length-1);
		
        var levelType = "R";
        if (!setLevelInfo.isRace) levelType = "C";

        // The path is relative to the working directory: race level 3, route 0 writes
        // "Assets/WayPointData/R_AI_3_0.txt" and replaces any existing file.
        var sw = new System.IO.StreamWriter("Assets/WayPointData/" + levelType + "_AI_" + 
            setLevelInfo.LevelID.ToString() + "_" + RouteID + ".txt");

		sw.Write(writeData);
		
		sw.Close();
	}


	public void TxtToArray(string RouteID, GameObject RouteAI) {

        if (RouteAI == null) return;

		setLevelInfo = this.transform.GetComponent<SetLevelInfo>();


		AISpeed aiSpeed = null;

		var ChildCount = RouteAI.transform.childCount;
		
		var AI_WayPoints = new GameObject[ChildCount];

		string line = null;
		string mainStr = null;

		try
		{

			var levelType = "R";
			if (!setLevelInfo.isRace) levelType = "C";


			var sr = new System.IO.StreamReader("Assets/WayPointData/"  + levelType + "_AI_" + 
				setLevelInfo.LevelID + "_" + RouteID + ".txt");
			// Only the file's last line ends up in mainStr.
			line = sr.ReadLine();
			while (line != null)
			{
				mainStr = line;

				// NEXT LINE IN THE TEXT FILE
				line = sr.ReadLine();                                                                                 
			}
			
			sr.Close();
		}
		// IF THE FILE IS MISSING OR CORRUPT
        catch (System.Exception err) {
			// If the file cannot be opened, mainStr stays null and no speeds change.
			print("The file could not be read or is not set");
			print(err.Message);
		}

		if (ChildCount > 0 && mainStr != null) {
			for (var i = 0; i < ChildCount; i++) {
				AI_WayPoints[i] = RouteAI.transform.GetChild(i).gameObject;	
			}
			AI_WayPoints = (GameObject[])sortArray(new UnityScript.Lang.Array(AI_WayPoints)).ToBuiltin(typeof(GameObject));
			
			// Splits on the first character of each literal: '|' separates points and '~'
			// separates speeds.
			var pointGroups = mainStr.Split("|"[0]);

			for (var i = 0; i < ChildCount; i++) {
				var speedValues = pointGroups[i].Split("~"[0]);

				aiSpeed = AI_WayPoints[i].transform.GetComponent<AISpeed>();

				for (var j = 0; j < speedValues.Length; j++) {
					// Values are written by index, so the file's values replace the first entries
					// of each Speed array in order.
					aiSpeed.Speed[j] = UnityScript.Lang.UnityBuiltins.parseFloat(speedValues[j]);
				}
			}
		}
	}


	/// <summary>
	/// Returns integer-named objects in numeric order, then text-named ones alphabetically,
	/// matching each sorted name back to its objects.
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
