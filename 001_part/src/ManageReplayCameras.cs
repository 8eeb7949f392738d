/*
 * During a replay, switches the view as the player car passes waypoints, using a camera choice
 * stored for each waypoint. A non-negative choice picks one of the car's own cameras; a negative
 * one picks that waypoint's track camera. ChildCamera cameras are attached to a chosen car camera
 * and copy its pose and field of view. When a replay that followed a finish ends, the player's own
 * camera choice is restored.
 */
using UnityEngine;

[System.Serializable]
public class ManageReplayCameras : MonoBehaviour {

	GlobalSettings		GlobalSettings;
	InGameVehicleArray	inGameVehicleArray;
	VehicleController   vehicleController;
	ProcessWayPoint 	processWayPoint;
	int WaypointOnce;
	bool Replaycheck;

	public Camera skyCam;
	public Camera[] Cameras;
	public Camera[] ChildCamera;
	GameObject SuperCharger;
	
	public void Start() {
		// Six slots, but Start fills only 0 to 3, and setCamera checks only those four.
		Cameras = new Camera[6];
		if(FindObjectOfType(typeof(InGameVehicleArray))) inGameVehicleArray = (InGameVehicleArray) FindObjectOfType(typeof(InGameVehicleArray));
		GameObject PlayerCar = (GameObject) inGameVehicleArray.Vehicles[0];
		vehicleController = (VehicleController) PlayerCar.GetComponent(typeof(VehicleController));
		processWayPoint = (ProcessWayPoint) PlayerCar.GetComponent(typeof(ProcessWayPoint));
		Cameras[0] = (Camera) GameObject.Find("PlayerFollow").GetComponent(typeof(Camera));
		Cameras[1] = (Camera) GameObject.Find("/0/CamBonnet").GetComponent(typeof(Camera));
		Cameras[2] = (Camera) GameObject.Find("/0/CamwheelLeft").GetComponent(typeof(Camera));
		Cameras[3] = (Camera) GameObject.Find("/ManagePlayer/OverHeadCamera").GetComponent(typeof(Camera));
		foreach(Transform c in PlayerCar.GetComponentsInChildren(typeof(Transform))) {
			 if(c.name == "SuperCharger" ) SuperCharger = c.gameObject;
		}
	}
	
	public void LateUpdate(){
		if(GlobalSettings.isPaused) return;
		if(GlobalSettings.Replay){
			if(!GlobalSettings.StartRace) { }
			else if(processWayPoint.cdID[2] != WaypointOnce) {
				// Column 7 of the waypoint data holds the camera choice.
				setCamera(processWayPoint.buildSplineData.CenterData[processWayPoint.cdID[2],7]);
				WaypointOnce = processWayPoint.cdID[2];
				Replaycheck = true;
			}
		}
		else {
			if(Replaycheck) {
				if(GlobalSettings.FinishRace) setCamera(GlobalSettings.CameraChoice);
				Replaycheck = false;
			}
		}
	}
	
	public void setCamera(float id){
		if(id > -1) {
			// The active camera is swapped only when the choice differs, but the child cameras are
			// re-synced on every call.
			if(id != GlobalSettings.ReplayCameraChoice) {
				GlobalSettings.CameraCurrent.enabled = false;
				for(int i=0; i < 4; i++) 
					if(i == id) {
						Cameras[i].enabled = true;
						GlobalSettings.CameraCurrent = Cameras[i];
					}
				GlobalSettings.ReplayCameraChoice = id;
			}
			childcamSwitch(true);
			for(int i=0; i <	ChildCamera.Length; i++){
				ChildCamera[i].transform.parent = GlobalSettings.CameraCurrent.transform;
				ChildCamera[i].transform.position = GlobalSettings.CameraCurrent.transform.position;
				ChildCamera[i].transform.rotation = GlobalSettings.CameraCurrent.transform.rotation;
				ChildCamera[i].fieldOfView = GlobalSettings.CameraCurrent.fieldOfView;
			}
		}
		else if(processWayPoint.buildSplineData.ReplayCameras[processWayPoint.cdID[2]] != null){
			childcamSwitch(false);
			GlobalSettings.CameraCurrent.enabled = false;
			GlobalSettings.CameraCurrent = processWayPoint.buildSplineData.ReplayCameras[processWayPoint.cdID[2]];
			GlobalSettings.ReplayCameraChoice = id;
			GlobalSettings.CameraCurrent.enabled = true;
		}
	// When upgrade [4][1] is 1, the SuperCharger object is hidden for camera 1 and shown for all
	// others.
	if(GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][4][1] == 1)
		if(GlobalSettings.ReplayCameraChoice == 1) SuperCharger.SetActive(false);
		else SuperCharger.SetActive(true);
	  // Field of view relative to 67, e.g. 60 gives about 0.9.
	  GlobalSettings.FOVcurrent = GlobalSettings.CameraCurrent.fieldOfView / 67;
	}
	
	public void childcamSwitch(bool on){
		for(int i=0; i <	ChildCamera.Length; i++) {
			if(on) ChildCamera[i].enabled = true;
			else ChildCamera[i].enabled = false;
		}
	}
}
