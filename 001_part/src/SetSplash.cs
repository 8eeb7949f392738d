/*
 * Registers the splash screen's components under this transform. If GlobalSettings.GUIini is set,
 * it hides the screen at once. Otherwise it keeps the screen up for three seconds, activates
 * MainScreen, and deactivates the splash once the AlphaZero call has had tweenTime to run.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SetSplash : MonoBehaviour
{
	GlobalSettings globalSettings;
	
	public float tweenTime = 0.5f;
	GameObject mainScreen;
	
	public virtual void Awake()
	{
		mainScreen = GameObject.Find("MainScreen");
	}

	public virtual void Start()
	{
		if(FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		}
		
		GlobalFunctions.BuildScreenArrays(globalSettings.SplashComponents, transform);
		
		if(GlobalSettings.GUIini)
		{
			gameObject.SetActive(false);
		}
		else
		{
			StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(3);
		
		mainScreen.SetActive(true);
		GlobalFunctions.AlphaZero(globalSettings.SplashComponents, tweenTime, 0);
		
		// The wait equals the duration passed to AlphaZero, so deactivation happens after that
		// call's timed effect.
		yield return new WaitForSeconds(tweenTime);
		transform.gameObject.SetActive(false);
	}

}
