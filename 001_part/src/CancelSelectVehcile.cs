/*
 * Backs out of the vehicle selection panel. On press-down it activates Disable. Only when the
 * static RaceSreenOn flag is set does it re-activate SelectRace and call GoToSelectRace.SetState
 * with 0.5. KillScreen then waits tweenTime and deactivates Disable and this button's parent. The
 * references come from both Awake and Start, so OnPress needs both to have run.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CancelSelectVehcile : MonoBehaviour
{
	/// <summary>
	/// ToScreen, pressed, mainScreen and SelectChallenge are never read in this class.
	/// </summary>
	public int ToScreen;

	private bool pressed;

	private GameObject mainScreen;

	private GameObject SelectRace;

	private GameObject SelectChallenge;

	private GameObject Disable;

	public float tweenTime;

	public GameObject SelectVehicleScreen;

	private GlobalSettings globalSettings;

	private GoToSelectRace goToSelectRace;

	public CancelSelectVehcile()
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
		if (UnityEngine.Object.FindObjectOfType(typeof(GoToSelectRace)))
		{
			goToSelectRace = (GoToSelectRace) UnityEngine.Object.FindObjectOfType(typeof(GoToSelectRace));
		}
		this.SelectRace = GameObject.Find("SelectRace");
		SelectChallenge = GameObject.Find("SelectChallenge");
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			// When RaceSreenOn is false, nothing is activated in place of the closing panel.
			// BackToMain clears this flag for its SelectRace screen, and BackToRaceMenu sets it.
			if (GlobalSettings.RaceSreenOn)
			{
				this.SelectRace.SetActive(true);
				goToSelectRace.SetState(0.5f);
			}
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
