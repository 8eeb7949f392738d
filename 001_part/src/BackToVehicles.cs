/*
 * Returns to the vehicle selection object assigned in the inspector. On press-down it activates
 * Disable and SelectVehicle, passes GlobalSettings.UpgradesComponents to AlphaZero for tweenTime
 * seconds, and starts KillScreen. After that delay KillScreen turns Disable off and deactivates
 * this button's parent.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BackToVehicles : MonoBehaviour
{
	private GameObject Disable;

	public GameObject SelectVehicle;

	/// <summary>
	/// Used by both the AlphaZero call and the KillScreen wait. It defaults to 0.5 seconds and can
	/// be set in the inspector.
	/// </summary>
	public float tweenTime = 0.5f;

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
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			this.SelectVehicle.SetActive(true);
			global::GlobalFunctions.AlphaZero(globalSettings.UpgradesComponents, tweenTime, 0);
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
