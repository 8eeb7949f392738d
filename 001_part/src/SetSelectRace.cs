/*
 * Prepares the race-selection screen at startup using GlobalSettings.SelectRaceComponents. It then
 * hides the screen, or, when GlobalSettings.RaceSreenOn is set, leaves it visible and calls
 * SetState(0.5f) on the scene's GoToSelectRace.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetSelectRace : MonoBehaviour
{
	private GlobalFunctions GlobalFunctions;
	[HideInInspector]
	public Transform LastButton;
	private GlobalSettings globalSettings;
	private GoToSelectRace goToSelectRace;

	public virtual void  Start ()
	{
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		}
		if (GoToSelectRace.FindObjectOfType(typeof(GoToSelectRace)))
		{
			goToSelectRace = (GoToSelectRace)GoToSelectRace.FindObjectOfType(typeof(GoToSelectRace));
		}
		global::GlobalFunctions.BuildScreenArrays(globalSettings.SelectRaceComponents, gameObject.transform);
		global::GlobalFunctions.AlphaZero(globalSettings.SelectRaceComponents, 0, 0);
		if (!GlobalSettings.RaceSreenOn)
		{
			gameObject.SetActive(false);
		}
		else
		{
			// Requires a GoToSelectRace in the scene when RaceSreenOn is true; otherwise
			// goToSelectRace is still null here.
			goToSelectRace.SetState(0.5f);
		}
	}
	
	public virtual void  Main ()
	{
		
	}

}
