/*
 * Drives a camera while it is enabled, and in replays it can aim at player 0's vehicle. On its
 * first enabled frame it sets FOVStart, notes the time and applies PlayBackSpeed if that is at
 * most 1, then lerps toward FOVEnd over FOVDuration. Disabling the camera clears once, so the zoom
 * restarts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ReplayCameraSettings : MonoBehaviour
{
	public	bool		ReplayLookAtPlayer  = true;
	public	float		FOVStart 			= 30;
	public	float		FOVEnd 			    = 50;
	public	float		FOVDuration			= 3;
	public	float		PlayBackSpeed		= 1;
						float 		startTime;
						Camera 		thisCamera;
						bool  		once;
						InGameVehicleArray	inGameVehicleArray;
						GameObject		Player_0;
						
	
	public new virtual void Start (){
		thisCamera = (Camera)transform.gameObject.GetComponent(typeof(Camera));
		if(FindObjectOfType (typeof(InGameVehicleArray)))inGameVehicleArray = (InGameVehicleArray)FindObjectOfType (typeof(InGameVehicleArray));
		       Player_0	= (GameObject)inGameVehicleArray.Vehicles[0];
	}

	public new virtual void LateUpdate (){
		if(thisCamera.enabled){
			
			if((GlobalSettings.Replay)&&(ReplayLookAtPlayer))transform.LookAt(Player_0.transform.position,Vector3.up);
		
				if(FOVDuration > 0){
					if(!once){

						once = true;
						thisCamera.fieldOfView = FOVStart;
						startTime = Time.time;
						if(PlayBackSpeed <= 1)Time.timeScale = PlayBackSpeed;
					}
	
					// Time.time is scaled, so PlayBackSpeed 0.5 doubles the zoom's real length;
					// after t passes 1 the view keeps its last value.
					float t = (Time.time - startTime)/FOVDuration;
						if(t <= 1)thisCamera.fieldOfView = Mathf.Lerp(FOVStart,FOVEnd,t);	
				}
		
		}else{
			once = false;
		}
	}
}
