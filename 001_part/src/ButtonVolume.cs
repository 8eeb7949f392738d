/*
 * Copies the static SFX level into this object's UIButtonSound on every press and every release.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonVolume : MonoBehaviour
{
	public virtual void OnPress(object isDown)
	{
		((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
	}

	public virtual void Main()
	{
		
	}
}
