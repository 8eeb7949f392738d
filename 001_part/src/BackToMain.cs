/*
 * Handles a back button that returns from one of several menu screens to the main screen. Start
 * picks which GlobalSettings component list to fade from the inspector value thisScreen. OnPress
 * activates Disable and MainScreen, hands that list to GlobalFunctions.AlphaZero over tweenTime,
 * and starts KillScreen. After the same delay, KillScreen switches Disable and this button's
 * parent off.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BackToMain : MonoBehaviour
{
	private GameObject Disable;

	private GlobalFunctions GlobalFunctions;

	public MyEnum thisScreen;

	private float tweenTime = 0.5f;

	private GameObject mainScreen;

	public UnityScript.Lang.Array fadeOut = new UnityScript.Lang.Array();

	private GlobalSettings globalSettings;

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
		mainScreen = GameObject.Find("MainScreen");
		// The enum's zero value selects the main screen's list. The checks run in order, so a
		// later match would replace an earlier one. If no check matches, fadeOut stays the empty
		// array it was created with.
		if (thisScreen == default(MyEnum))
		{
			fadeOut = globalSettings.MainScreenComponents;
		}
		if (thisScreen == MyEnum.Difficulty)
		{
			fadeOut = globalSettings.DifficultyComponents;
		}
		if (thisScreen == MyEnum.SelectRace)
		{
			fadeOut = globalSettings.SelectRaceComponents;
		}
		if (thisScreen == MyEnum.Settings)
		{
			fadeOut = globalSettings.SettingsComponents;
		}
		if (thisScreen == MyEnum.Upgrades)
		{
			fadeOut = globalSettings.UpgradesComponents;
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			mainScreen.SetActive(true);
			global::GlobalFunctions.AlphaZero(fadeOut, tweenTime, 0);
			StartCoroutine("KillScreen");
			if (thisScreen == MyEnum.SelectRace)
			{
				GlobalSettings.RaceSreenOn = false;
			}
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
