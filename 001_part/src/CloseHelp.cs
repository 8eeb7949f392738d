/*
 * Closes the help screen. Press-down sets the button sound volume, passes HelpComponents to
 * AlphaZero over tweenTime and starts KillScreen. After that delay KillScreen turns Disable off
 * and deactivates HelpScreen. This button never activates Disable itself; it only switches off the
 * one Awake found by name.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CloseHelp : MonoBehaviour
{
	private GameObject HelpScreen;

	private GameObject Disable;

	private GlobalSettings globalSettings;

	public float tweenTime;

	public CloseHelp()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		HelpScreen = GameObject.Find("HelpScreen");
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			global::GlobalFunctions.AlphaZero(globalSettings.HelpComponents, tweenTime, 0);
			StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		Disable.SetActive(false);
		HelpScreen.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
