/*
 * Closes the BuyInGame dialog. Press-down activates Disable, sets the button sound volume, passes
 * GlobalSettings.BuyComponents to AlphaZero for tweenTime seconds and starts KillScreen.
 * KillScreen waits that long, then deactivates Disable and BuyInGame. Awake finds both objects by
 * name, along with GlobalSettings.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CancelBuyInGame : MonoBehaviour
{
	private GameObject BuyInGame;

	private GameObject Disable;

	private GlobalSettings globalSettings;

	public float tweenTime;

	/// <summary>
	/// Defaults to 0.3 seconds; a value set in the inspector replaces it.
	/// </summary>
	public CancelBuyInGame()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		BuyInGame = GameObject.Find("BuyInGame");
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			Disable.SetActive(true);
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			global::GlobalFunctions.AlphaZero(globalSettings.BuyComponents, tweenTime, 0);
            StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		Disable.SetActive(false);
		BuyInGame.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
