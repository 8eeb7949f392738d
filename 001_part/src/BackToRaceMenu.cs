/*
 * Returns from the current panel to the SelectRace screen. Awake finds Disable and SelectRace by
 * name, and Start finds the GlobalSettings and GoToSelectRace instances. On press-down the button
 * turns Disable and SelectRace on, calls GoToSelectRace.SetState with tweenTime and sets the
 * static RaceSreenOn flag. KillScreen later deactivates Disable and this button's parent.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BackToRaceMenu : MonoBehaviour
{
	private GameObject Disable;

	private GameObject SelectRace;

	private GlobalSettings globalSettings;

	private GoToSelectRace goToSelectRace;

	public float tweenTime;

	public BackToRaceMenu()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		this.SelectRace = GameObject.Find("SelectRace");
	}

	public virtual void Start()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
		if (UnityEngine.Object.FindObjectOfType(typeof(GoToSelectRace)))
		{
			goToSelectRace = (GoToSelectRace) UnityEngine.Object.FindObjectOfType(typeof(GoToSelectRace));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			this.SelectRace.SetActive(true);
			// SetState receives the same tweenTime (0.3 seconds unless the inspector changes it)
			// that KillScreen waits before switching the old panel off.
			goToSelectRace.SetState(tweenTime);
            GlobalSettings.RaceSreenOn = true;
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
