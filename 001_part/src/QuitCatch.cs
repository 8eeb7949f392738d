/*
 * Shows the quit prompt on the first frame Escape is held while the game is not paused. It
 * activates Quit_Cancel, passes the quit components to GlobalFunctions.AlphaZero, raises the
 * static StopSound flag and sets timeScale to 0. once stays set afterwards, so later frames skip
 * all of this.
 */
using System;
using UnityEngine;

[System.Serializable]
public class QuitCatch : MonoBehaviour
{
	[HideInInspector] public	bool		once;
	DateTime		timestep;
	[HideInInspector] public	float		timer;
						GlobalSettings	globalSettings;
						GameObject 		quitBG;
						GameObject		quit_Cancel;	

	public new virtual void Awake(){
		quitBG 	 	 = GameObject.Find ("QuitBG");
		quit_Cancel  = GameObject.Find ("Quit_Cancel");

		if(FindObjectOfType (typeof(GlobalSettings)))globalSettings = (GlobalSettings)FindObjectOfType (typeof(GlobalSettings));

		quitBG.collider.enabled = false;
	}
	
	public new virtual void Update(){
		if((Input.GetKey (KeyCode.Escape))&&(!once)&&(!GlobalSettings.isPaused)){	
			once = true;
			quit_Cancel.SetActive (true);	
			GlobalFunctions.AlphaZero(globalSettings.QuitCancelComponents,0.3f,1);	
			GlobalSettings.StopSound = true;		
			Time.timeScale = 0;
		}
	}
}
