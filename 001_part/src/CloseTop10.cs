/*
 * Closes the Top10 screen. Press-down sets the button sound volume, passes Top10Components to
 * AlphaZero for tweenTime seconds and starts KillScreen. KillScreen deactivates the Top10 object
 * after the same delay and touches no Disable object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CloseTop10 : MonoBehaviour
{
	private GameObject Top10;

	private GlobalSettings globalSettings;

	public float tweenTime;

	public CloseTop10()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		Top10 = GameObject.Find("Top10");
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
			global::GlobalFunctions.AlphaZero(globalSettings.Top10Components, tweenTime, 0);
			StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		Top10.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
