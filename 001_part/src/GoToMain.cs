/*
 * Switches from the splash components to the main screen. Start finds GlobalSettings and SetSplash
 * and looks up MainScreen by name. Press-down activates Disable and MainScreen, passes
 * SplashComponents to AlphaZero for tweenTime seconds, and starts KillScreen. After the same delay
 * KillScreen deactivates Disable and this button's parent.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GoToMain : MonoBehaviour
{
	private GameObject Disable;

	private GlobalFunctions GlobalFunctions;

	private GameObject mainScreen;

	public float tweenTime;

	private GlobalSettings globalSettings;

	private SetSplash setSplash;

	public GoToMain()
	{
		tweenTime = 0.5f;
	}

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
	}

	public virtual void Start()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
		if (UnityEngine.Object.FindObjectOfType(typeof(SetSplash)))
		{
			setSplash = (SetSplash) UnityEngine.Object.FindObjectOfType(typeof(SetSplash));
		}
		// GameObject.Find returns only active objects, so MainScreen must be active when Start
		// runs for the later SetActive(true) to have a target.
		mainScreen = GameObject.Find("MainScreen");
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			mainScreen.SetActive(true);
			global::GlobalFunctions.AlphaZero(globalSettings.SplashComponents, tweenTime, 0);
			StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		Disable.SetActive(false);
		this.transform.parent.gameObject.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
