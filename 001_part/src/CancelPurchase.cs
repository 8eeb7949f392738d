/*
 * Dismisses the OK_Cancel confirmation dialog. Press-down only sets the button sound volume. On
 * release the dialog's components go to AlphaZero, OKPurchase's pending selections are cleared and
 * KillScreen starts, which deactivates OK_Cancel after tweenTime.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CancelPurchase : MonoBehaviour
{
	private GameObject OK_Cancel;

	private GlobalSettings globalSettings;

	public float tweenTime;

	public CancelPurchase()
	{
		tweenTime = 0.3f;
	}

	public virtual void Awake()
	{
		OK_Cancel = GameObject.Find("OK_Cancel");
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
		// The volume is set again on release, so the sound played then also uses the current SFX
		// level.
		if (!Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			global::GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents, tweenTime, 0);
			// Cancel drops what the opener registered, so a later OK runs only its own opener's action.
			OKPurchase okPurchase = (OKPurchase) UnityEngine.Object.FindObjectOfType(typeof(OKPurchase));
			okPurchase.selectSkin = null; okPurchase.selectVehicle = null; okPurchase.selectUpgrade = null; okPurchase.resetINI = null; okPurchase.resetBank = null;
			StartCoroutine("KillScreen");
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		// Only OK_Cancel is switched off here; this class never touches a Disable object.
		OK_Cancel.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
