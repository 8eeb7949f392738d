/*
 * Cancels the slow-connection notice. Press-down passes SlowConnectComponents to AlphaZero with a
 * fixed 0.3 seconds, sets GoToTop10.cancel and starts KillDisable. After the same 0.3 seconds,
 * KillDisable deactivates this button's parent and then Disable.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CancelSlowConnect : MonoBehaviour
{
	private GoToTop10 goToTop10;

	private GameObject Disable;

	private GlobalSettings globalSettings;

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		if (UnityEngine.Object.FindObjectOfType(typeof(GoToTop10)))
		{
			goToTop10 = (GoToTop10) UnityEngine.Object.FindObjectOfType(typeof(GoToTop10));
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
			global::GlobalFunctions.AlphaZero(globalSettings.SlowConnectComponents, 0.3f, 0);
			// This class only ever sets the flag to true and never resets it.
			goToTop10.cancel = true;
			StartCoroutine("KillDisable");
		}
	}

	public virtual IEnumerator KillDisable()
	{
		yield return new WaitForSeconds(0.3f);
		this.transform.parent.gameObject.SetActive(false);
		Disable.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
