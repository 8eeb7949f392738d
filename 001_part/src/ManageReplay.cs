/*
 * Records each race vehicle's pose, wheel angles, engine rev ratio, nitro state and throttle input
 * into static sample arrays, one sample every duration seconds, and plays them back by
 * interpolating between neighbouring samples. Update drives both modes. While recording, it fills
 * the arrays at index increment, keeps going for one second after the finish and then fixes
 * EndIncrement. While GlobalSettings.Replay is set, it makes the vehicles kinematic and moves them
 * along the samples. saveReplay turns the arrays into PlayerPrefs strings through the Write
 * methods, and Start rebuilds them with BuildReplayArrays when a replay is requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityScript.Lang;

[System.Serializable]
public class ManageReplay : MonoBehaviour
{
	/// <summary>
	/// Time at which the current sample period began; Update measures t from it and resets it
	/// whenever increment advances.
	/// </summary>
	float startTime;
	[HideInInspector]
	public int increment;
	/// <summary>
	/// Index last written, so the several frames that fall within one sample period store that
	/// sample only once.
	/// </summary>
	int incrementCheck = -1;
	/// <summary>
	/// Highest sample index playback reads, because playback interpolates from increment to
	/// increment + 1 only while increment &lt; EndIncrement.
	/// </summary>
	[HideInInspector]
	public int EndIncrement;
	bool SetEndIncr;
	/// <summary>
	/// Seconds since the finish, used to keep recording for one more second.
	/// </summary>
	float EndRecord;
	public float time;
	public bool Record = true;
	bool ReplayCheck;
	[System.NonSerialized]
	public static Vector3[,] ReplayVehiclePos;
	[System.NonSerialized]
	public static Vector3[] ReplayCamPos;
	[System.NonSerialized]
	public static Quaternion[,] ReplayVehicleRot;
	[System.NonSerialized]
	public static Vector2[,] ReplayWheelRot;
	[System.NonSerialized]
	public static float[,] ReplayRevRatio;
	[System.NonSerialized]
	public static float[,] ReplayNitro;
	[System.NonSerialized]
	public static float[,] ReplayBrake;
	int VehicleAmount;
	/// <summary>
	/// At the default duration of 0.1, 50000 samples cover 5000 seconds per vehicle.
	/// </summary>
	int arrayLength = 50000; //store data for a frames
	
	InGameVehicleArray	inGameVehicleArray;
	RaceManager			raceManager;
	LapManager			lapManager;
	VehicleController   vehicleController;
	VehicleController   PlayerVehicleController;
	ProcessWayPoint 	processWayPoint;
	GlobalSettings		globalSettings;

	
	GameObject 	ReplayScreen;
	GameObject 	ExitReplay;
	GameObject 	SplashScreen;
	GameObject 	SplashStatus;
	
	GameObject Player_0;
	/// <summary>
	/// Seconds per sample: t = elapsed / duration, so 0.1 gives ten samples a second.
	/// </summary>
	public float duration = .1f;
	public int id;
	float FrameStep;
	float FrameRange = 6;
	
	public void Awake() {
		ReplayScreen = GameObject.Find("ReplayScreen");
		ExitReplay	 = GameObject.Find("ExitReplay");
		
		SplashScreen = GameObject.Find("SplashScreen");
		SplashStatus = GameObject.Find("SplashStatus");

		// The exit control starts unclickable; ActiveExitReplay enables it half a second into
		// playback.
		ExitReplay.collider.enabled = false;
		
		// Set in Awake, so code that reads these in the scene's Start methods sees the difficulty
		// and vehicle stored with the replay.
		if( GlobalSettings.Replay ) {
			GlobalSettings.LevelDifficulty = GlobalSettings.ReplayDifficulty;
			GlobalSettings.VehicleChoice = GlobalSettings.ReplayVehicleID;
		}
	}
	
	public void Start(){
		if(FindObjectOfType(typeof(InGameVehicleArray))) {
			inGameVehicleArray = (InGameVehicleArray) FindObjectOfType(typeof(InGameVehicleArray));
			VehicleAmount = inGameVehicleArray.Vehicles.length;
		}
		// Vehicle 0 is taken as the player; its controller gets the camera lock on replay start
		// and end.
		Player_0 = (GameObject) inGameVehicleArray.Vehicles[0];
		PlayerVehicleController = (VehicleController) Player_0.GetComponent(typeof(VehicleController));
		lapManager = (LapManager) Player_0.GetComponent(typeof(LapManager));
		raceManager = (RaceManager) GetComponent(typeof(RaceManager));
		
		if(FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		
        // The arrays are static and indexed [vehicle, sample]; reallocating them here clears any
        // earlier race's samples.
        ReplayVehiclePos = new Vector3[VehicleAmount, arrayLength];
		ReplayVehicleRot = new Quaternion[VehicleAmount, arrayLength];
		ReplayWheelRot   = new Vector2[VehicleAmount, arrayLength];
		ReplayRevRatio   = new float[VehicleAmount, arrayLength];
		ReplayNitro      = new float[VehicleAmount, arrayLength];
		ReplayBrake      = new float[VehicleAmount, arrayLength];

		// Each call parses one PlayerPrefs string into the matching array and resets EndIncrement
		// from its sample count.
		if(GlobalSettings.Replay) {
			BuildReplayArrays(GlobalSettings.ReplayID,"VR");
			BuildReplayArrays(GlobalSettings.ReplayID,"VP");
			BuildReplayArrays(GlobalSettings.ReplayID,"WR");
			BuildReplayArrays(GlobalSettings.ReplayID,"RR");
			BuildReplayArrays(GlobalSettings.ReplayID,"RN");
			BuildReplayArrays(GlobalSettings.ReplayID,"RB");
		}
		ReplayScreen.SetActive(false);
	}
	

	public void Update()
	{
		bool ini = true;
		// t stays 0 unless the recording branch below computes it, so increment only advances on
		// frames where that branch runs.
		float t=0;
        // On a restart, recording starts over from sample 0 with a fresh clock, and the next
        // finish sets the end index again.
        if(GlobalSettings.ReStartRace) {
            increment = 0;
            startTime = Time.time;
            EndRecord = 0;
            SetEndIncr = false;
		}
		else {
			if(!GlobalSettings.PlayerDead && raceManager.Record) {
				t = (Time.time - startTime) / duration;
				// EndRecord grows by frame time after the finish and stops growing once it reaches
				// 1.5, so the next check keeps recording for one second past the finish.
				if(GlobalSettings.FinishRace && EndRecord < 1.5) EndRecord += Time.deltaTime;
				// No recording during a replay, so the played-back samples are never overwritten.
				if(EndRecord < 1 && !GlobalSettings.Replay) {
					//make sure it is not the same frame
					if(incrementCheck != increment) {
						incrementCheck = increment;
						for(int j=0; j < VehicleAmount  ; ++j ) {
							GameObject go = (GameObject) inGameVehicleArray.Vehicles[j];
							vehicleController = (VehicleController) go.GetComponent(typeof(VehicleController));
							ReplayVehiclePos[j,increment] = go.transform.position;
							ReplayVehicleRot[j,increment] = go.transform.rotation;
							ReplayWheelRot[j,increment].x = vehicleController.WheelReplayRot;
							ReplayWheelRot[j,increment].y = vehicleController.steerAngle;
							ReplayRevRatio[j,increment] = vehicleController.MaxMinRevRatio;
							float nitrov = 0;
							if(vehicleController.NitroON) nitrov = 1;
							ReplayNitro[j,increment] = nitrov;
							// AccInput is stored as the brake value; playback lights the brake
							// lamp when it is negative.
							ReplayBrake[j,increment] = vehicleController.AccInput;	
						}
					}
				}
				//if finish and did not click on the finish panel
				else if(!SetEndIncr && !GlobalSettings.Replay) {
					// Runs once. increment - 1 is the last sample surely written, since the
					// current index may not have been stored yet.
					EndIncrement = increment - 1;
					SetEndIncr = true;
				}
			}

			if( GlobalSettings.Replay ){
				// True only on the first replay frame, when Replay has just turned on; this sets
				// playback up and restarts it from sample 0.
				if(ReplayCheck != GlobalSettings.Replay) {
					ReplayCheck = GlobalSettings.Replay;
					increment = 0;
					ReplayScreen.SetActive(true);
					StartCoroutine(ActiveExitReplay());
					PlayerVehicleController.CameraLock = true;
					PlayerVehicleController.StartCoroutine("CameraLockOff");
					raceManager.Reset(1.5f);
					if(GlobalSettings.FinishRace) {
						GlobalFunctions.AlphaZero(globalSettings.RaceEndComponents,.3f,0);
						GlobalFunctions.AlphaZero(globalSettings.GoToDollarsComponents,.5f,0);
					}
				}
				if(increment < EndIncrement) {
					for(int j=0; j < VehicleAmount  ; ++j){
						GameObject g = (GameObject) inGameVehicleArray.Vehicles[j];
						vehicleController = (VehicleController) g.GetComponent(typeof(VehicleController));
						// Kinematic bodies stop physics from moving the cars against the
						// transforms set from the samples.
						if( !g.rigidbody.isKinematic ) g.rigidbody.isKinematic = true;
						// t is the fraction of the sample period elapsed, e.g. t = 0.5 puts the
						// car halfway between samples increment and increment + 1.
						g.transform.position = Vector3.Lerp(ReplayVehiclePos[j,increment],ReplayVehiclePos[j,increment + 1],t);
						g.transform.rotation = Quaternion.Lerp(ReplayVehicleRot[j,increment],ReplayVehicleRot[j,increment + 1],t);
						vehicleController.EngineSound(Mathf.Lerp(ReplayRevRatio[j,increment],ReplayRevRatio[j,increment + 1],t));
						bool nitroon = false;
						// Nitro was stored as exactly 0 or 1.
						if(ReplayNitro[j,increment] == 1) nitroon = true;						
						vehicleController.NitroON = nitroon;
						if(ReplayBrake[j,increment] < 0) vehicleController.BrakeLight.SetActive(true);
						else vehicleController.BrakeLight.SetActive(false);	
						for(int i=0; i < 4  ; i++ ){
							float ang = Mathf.Lerp(ReplayWheelRot[j,increment].x,ReplayWheelRot[j,increment + 1].x,t);
							float steerangle = Mathf.Lerp(ReplayWheelRot[j,increment].y,ReplayWheelRot[j,increment + 1].y,t);
							// Only wheels 0 and 1 get the recorded steer angle; the others keep 0
							// and turn only with the spin angle.
							if(i > 1) steerangle = 0;
							vehicleController.wheelOBJ[i].transform.localEulerAngles = new Vector3(ang,steerangle,0);
						}
						// Ten samples before the end (one second at duration 0.1), a replay not
						// started after a finish shows the loading splash.
						if(increment == EndIncrement - 10 && !GlobalSettings.FinishRace) {
							SplashScreen.SetActive(true);
							string menuName = "Race Menu...";
							if(!LevelInfo.isRace) menuName = "Challenge menu...";
							((UILabel)SplashStatus.GetComponent(typeof(UILabel))).text = "Loading " + menuName;
							GlobalFunctions.AlphaZero(globalSettings.SplashScreenComponents,1,1);
						}
					}
				} 
				else {
					// A replay opened from the menu ends by loading the GUI scene; after a finish,
					// physics is handed back and the block below restores the race-end screen.
					if(!GlobalSettings.FinishRace) {
						GlobalSettings.GUIini = true;
						GlobalSettings.isGUI = true;
						GlobalSettings.Replay = false;
						Application.LoadLevel("GUI");
					}
					else {
						for(int j=0; j < VehicleAmount  ; ++j){
							GameObject g = (GameObject) inGameVehicleArray.Vehicles[j];
							if( g.rigidbody.isKinematic == ini ) g.rigidbody.isKinematic = false;
						}
						GlobalSettings.Replay = false;
					}
				}
			}
			// Runs on the frame Replay turns false after having been true.
			if(!GlobalSettings.Replay && ReplayCheck) {
				GlobalFunctions.AlphaZero(globalSettings.RaceEndComponents,.3f,1);
				GlobalFunctions.AlphaZero(globalSettings.GoToDollarsComponents,.3f,1);
				ReplayCheck = false;
				ExitReplay.collider.enabled = false;
				ReplayScreen.SetActive(false);
				PlayerVehicleController.CameraLock = true;
				PlayerVehicleController.StartCoroutine("CameraLockOff");
			}
			// Moves to the next sample once a full period has passed; startTime is reset to now,
			// so time beyond the period is dropped.
			if(t >= 1) {
				startTime = Time.time;
				increment++;
			}
		}
	}
		
	/// <summary>
	/// The key is ReplayChoice + "_" + ReplayType, split by '|' into vehicles, '~' into samples and
	/// ',' into components. The Write methods prepend each vehicle and each sample, so both lists
	/// come back reversed. Vehicle i therefore reads section l - 1 - i, and sample s lands at index
	/// count - 1 - s: "c~b~a" stores a at 0, b at 1 and c at 2.
	/// </summary>
	public void BuildReplayArrays( string ReplayChoice, string ReplayType){
	
		int i;  
        int	l = 0;
		int j = 0;
        string sData = null;
		string[] vehicleData;
        string[] gridSections;
        string[] ReplayData;
		
		sData =  PlayerPrefs.GetString(ReplayChoice+"_"+ReplayType);
		if(sData == null) return;
		else
		{
	        // Split the grid up into sections.
	        vehicleData = sData.Split("|"[0]);
	 		l = vehicleData.Length;
			j = l;
	        for (i = 0; i < l; i++)  { 
				j--;
	            ReplayData = vehicleData[j].Split("~"[0]);
				// Takes this vehicle's sample count; the decrement after the loop turns it into
				// the last index.
				EndIncrement = ReplayData.Length;
				int k = EndIncrement;
	            for(int sample = 0; sample < EndIncrement; sample++){
	            	gridSections = ReplayData[sample].Split(","[0]);
					k--;
					if(ReplayType=="VP") {
		            	ReplayVehiclePos[i,k].x =  UnityBuiltins.parseFloat(gridSections[0]);
					    ReplayVehiclePos[i,k].y =  UnityBuiltins.parseFloat(gridSections[1]);
					    ReplayVehiclePos[i,k].z =  UnityBuiltins.parseFloat(gridSections[2]);
					}
					else if(ReplayType=="VR") {
						// Rotations were stored as rounded thousandths and are scaled back, e.g.
						// 707 becomes 0.707.
						ReplayVehicleRot[i,k].x =  UnityBuiltins.parseFloat(gridSections[0]) / 1000;
						ReplayVehicleRot[i,k].y =  UnityBuiltins.parseFloat(gridSections[1]) / 1000;
						ReplayVehicleRot[i,k].z =  UnityBuiltins.parseFloat(gridSections[2]) / 1000;
						ReplayVehicleRot[i,k].w =  UnityBuiltins.parseFloat(gridSections[3]) / 1000;
					}
					else if(ReplayType=="WR") {
						ReplayWheelRot[i,k].x =  UnityBuiltins.parseFloat(gridSections[0]);
						ReplayWheelRot[i,k].y =  UnityBuiltins.parseFloat(gridSections[1]);
					}
					else if(ReplayType=="RR")
						ReplayRevRatio[i,k] = UnityBuiltins.parseFloat( gridSections[0]);
					else if(ReplayType=="RN")
						ReplayNitro[i,k] = UnityBuiltins.parseFloat( gridSections[0]);
					else if(ReplayType=="RB")
						ReplayBrake[i,k] = UnityBuiltins.parseFloat( gridSections[0]);
				}
	        }	
		}
		// With n samples, EndIncrement ends at n - 1.
		EndIncrement--;
    }
	/// <summary>
	/// Writes samples 0 to EndIncrement - 1 of each vehicle, each component times 1000 and rounded.
	/// Prepending and then trimming the trailing separator gives "c~b~a" for samples a, b, c, and
	/// "v1|v0" for two vehicles. It expects at least one vehicle and one sample, since the trim
	/// works on the built string.
	/// </summary>
	public string WriteQuaternion(Quaternion[,] RePlayData){
		string ValuesX = null;
		string Values = null;
		string ValuesT = null;
		for (int j=0; j < VehicleAmount; ++j ) {
			for (int i=0; i < EndIncrement; ++i ) {
				ValuesT = Mathf.Round(RePlayData[j,i].x*1000).ToString() + "," + Mathf.Round(RePlayData[j,i].y*1000) + "," +
				Mathf.Round(RePlayData[j,i].z*1000) + "," + Mathf.Round(RePlayData[j,i].w*1000);
				Values = ValuesT +	"~" + Values;
			}
			Values = Values.Substring(0,Values.Length - 1);
			ValuesX = Values +	"|" +ValuesX;
			Values = string.Empty;
		}
		ValuesX = ValuesX.Substring(0,ValuesX.Length - 1);
		return ValuesX;
    }
	/// <summary>
	/// Same layout as WriteQuaternion, with "x,y" per sample.
	/// </summary>
	public string WriteVector2(Vector2[,] RePlayData){
		string ValuesX = null;
		string Values = null;
		string ValuesT = null;
		for (int j=0; j < VehicleAmount; ++j ) {
			for (int i=0; i < EndIncrement; ++i ) {
				// One decimal, as Vector2.ToString gives, written "1.0,2.0" with a decimal point
				// whatever the device's locale, so a decimal comma never meets the field separator.
				ValuesT = RePlayData[j,i].x.ToString("F1", CultureInfo.InvariantCulture) + "," + RePlayData[j,i].y.ToString("F1", CultureInfo.InvariantCulture);
				Values = ValuesT +	"~" + Values;
			}
			Values = Values.Substring(0,Values.Length - 1);
			ValuesX = Values +	"|" +ValuesX;
			Values = string.Empty;
		}
		ValuesX = ValuesX.Substring(0,ValuesX.Length - 1);
		return ValuesX;
    }
	/// <summary>
	/// Same layout as WriteQuaternion, with "x,y,z" per sample.
	/// </summary>
	public string WriteVector3(Vector3[,] RePlayData){
		string ValuesX = null;
		string Values = null;
		string ValuesT = null;
		for (int j=0; j < VehicleAmount; ++j ) {
			for (int i=0; i < EndIncrement; ++i ) {
				// Positions are saved to two decimals, with a decimal point whatever the device's locale.
				ValuesT = RePlayData[j,i].x.ToString("f2", CultureInfo.InvariantCulture)  + "," + RePlayData[j,i].y.ToString("f2", CultureInfo.InvariantCulture)  + "," + RePlayData[j,i].z.ToString("f2", CultureInfo.InvariantCulture);
				Values = ValuesT  +	"~" + Values;
			}
			Values = Values.Substring(0,Values.Length - 1);
			ValuesX = Values +	"|" +ValuesX;
			Values = string.Empty;
		}
		ValuesX = ValuesX.Substring(0,ValuesX.Length - 1);
		return ValuesX;
    }
	/// <summary>
	/// Same layout as WriteQuaternion, with one invariant-culture number per sample.
	/// </summary>
	public string WriteFloat(float[,] RePlayData){
		string ValuesX = null;
		string Values = null;
		string ValuesT = null;
		for (int j=0; j < VehicleAmount; ++j ) {
			for (int i=0; i < EndIncrement; ++i ) {
				ValuesT = RePlayData[j,i].ToString(CultureInfo.InvariantCulture);
				Values = ValuesT +	"~" + Values;
			}
			Values = Values.Substring(0,Values.Length - 1);
			ValuesX = Values +	"|" +ValuesX;
			Values = string.Empty;
		}
		ValuesX = ValuesX.Substring(0,ValuesX.Length - 1);
		return ValuesX;
    }
	

    /// <summary>
    /// The key is "R" for a race or "C" otherwise, then the level id and data type, e.g. "R_3_VP".
    /// </summary>
    public void WriteRepalyData(string Data, string DataType){
		string levelType=null;
		if(LevelInfo.isRace) levelType = "R";
		else levelType="C";
		PlayerPrefs.SetString(levelType + "_" + LevelInfo.LevelID + "_"  + DataType,Data);
    }
	
	/// <summary>
	/// Copies the chosen vehicle's upgrade state into UpgradeReplayStatus. Slots 0 and 2 copy the
	/// [2] value. Slots 3 and 4 become 1 when [2] is 0 and 2 otherwise, but only if [1] &gt; 0; if
	/// not, they keep their previous value. The result is saved under type + "RepUGStatus_" + level
	/// id, with SaveArray when the key exists and SetArray when it does not.
	/// </summary>
	public void SaveUpgradeStatus(string type){
		string key = type + "RepUGStatus_"+ LevelInfo.LevelID;
		GlobalSettings.UpgradeReplayStatus[0] = GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][0][2];
		GlobalSettings.UpgradeReplayStatus[2] = GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][2][2];
		if(GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][3][1] > 0){
			if(GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][3][2] == 0) GlobalSettings.UpgradeReplayStatus[3] = 1;
			else GlobalSettings.UpgradeReplayStatus[3] = 2;
		} 
		if(GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][4][1] > 0){
			if(GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][4][2] == 0) GlobalSettings.UpgradeReplayStatus[4] = 1;
			else GlobalSettings.UpgradeReplayStatus[4] = 2;
		} 

		if(PlayerPrefs.HasKey(key)) GlobalFunctions.SaveArray(key, GlobalSettings.UpgradeReplayStatus, false);
		else GlobalFunctions.SetArray(key, GlobalSettings.UpgradeReplayStatus, false);
	}
	
	/// <summary>
	/// All six strings are saved for any level; difficulty, vehicle and upgrade state are saved
	/// only for race levels.
	/// </summary>
	public void saveReplay(){
		WriteRepalyData(WriteVector3(ReplayVehiclePos),"VP");
		WriteRepalyData(WriteQuaternion(ReplayVehicleRot),"VR");
		WriteRepalyData(WriteVector2(ReplayWheelRot),"WR");
		WriteRepalyData(WriteFloat(ReplayRevRatio),"RR");
		WriteRepalyData(WriteFloat(ReplayNitro),"RN");
		WriteRepalyData(WriteFloat(ReplayBrake),"RB");

		if(LevelInfo.isRace) {
			GlobalSettings.RaceReplayDifficulty[LevelInfo.LevelID] = GlobalSettings.LevelDifficulty;
			GlobalFunctions.SaveArray("RRepDiff",GlobalSettings.RaceReplayDifficulty,false);
			GlobalSettings.RaceReplayVehicleID[LevelInfo.LevelID] = GlobalSettings.VehicleChoice;
			GlobalFunctions.SaveArray("RRepVeh",GlobalSettings.RaceReplayVehicleID,false);
			
			SaveUpgradeStatus("R");
		}
	}
	
	/// <summary>
	/// Keeps the exit control unclickable for the first half second of playback.
	/// </summary>
	public IEnumerator ActiveExitReplay(){
		yield return new WaitForSeconds(.5f);
		ExitReplay.collider.enabled = true;
	}

}
