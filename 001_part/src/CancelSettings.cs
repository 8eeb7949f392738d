/*
 * Discards unsaved settings on press-down. After setting the button sound volume, it copies the
 * static GrapicQuality and TouchSteer values back over their Temp copies.
 */
using System;
using UnityEngine;

[Serializable]
public class CancelSettings : MonoBehaviour
{
	private GlobalSettings GlobalSettings;

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = global::GlobalSettings.SFX;
			global::GlobalSettings.GrapicQualityTemp = global::GlobalSettings.GrapicQuality;
			global::GlobalSettings.TouchSteerTemp = global::GlobalSettings.TouchSteer;
		}
	}

	public virtual void Main()
	{
		
	}
}
