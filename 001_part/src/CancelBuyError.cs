/*
 * Closes the BuyError dialog. On press-down it activates Disable if one was found, sets the button
 * sound volume, and passes BuyErrorComponents to AlphaZero over tweenTime. After that delay
 * KillScreen turns Disable off again and deactivates BuyError.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CancelBuyError : MonoBehaviour
{
	private GameObject BuyError;

	private GameObject Disable;

	private GlobalSettings globalSettings;

	public float tweenTime;

	public CancelBuyError()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		BuyError = GameObject.Find("BuyError");
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			// Disable is null-checked here and in KillScreen, so the dialog still closes in a
			// scene with no object named 'Disable'.
			if (Disable != null)
			{
				Disable.SetActive(true);
			}
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
            global::GlobalFunctions.AlphaZero(globalSettings.BuyErrorComponents, tweenTime, 0);
            StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		if (Disable != null)
		{
			Disable.SetActive(false);
		}
		BuyError.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
