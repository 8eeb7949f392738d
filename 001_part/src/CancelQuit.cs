/*
 * Backs out of the quit confirmation. On release it hands QuitCancelComponents to AlphaZero,
 * clears the static StopSound flag and sets Time.timeScale back to 1. KillScreen then waits
 * tweenTime before deactivating Quit_Cancel and resetting QuitCatch.once to false.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CancelQuit : MonoBehaviour
{
	private GameObject quit_Cancel;

	private GlobalSettings globalSettings;

	private QuitCatch quitCatch;

	public float tweenTime;

	public CancelQuit()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		quit_Cancel = GameObject.Find("Quit_Cancel");
		if (UnityEngine.Object.FindObjectOfType(typeof(QuitCatch)))
		{
			quitCatch = (QuitCatch) UnityEngine.Object.FindObjectOfType(typeof(QuitCatch));
		}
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
		}
		if (!Convert.ToBoolean(isDown))
		{
			global::GlobalFunctions.AlphaZero(globalSettings.QuitCancelComponents, tweenTime, 0);
			StartCoroutine("KillScreen");
			GlobalSettings.StopSound = false;
			Time.timeScale = 1;
		}
	}

	public virtual IEnumerator KillScreen()
	{
		// WaitForSeconds counts scaled time and does not advance while timeScale is 0. OnPress
		// restores timeScale to 1 before starting this coroutine so the wait can elapse.
		yield return new WaitForSeconds(tweenTime);
		quit_Cancel.SetActive(false);
		quitCatch.once = false;
	}

	public virtual void Main()
	{
		
	}
}
