/*
 * Graphics quality button. On press-down, it stages its Quality value in GrapicQualityTemp, which
 * SaveSettings commits and stores when pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectGraphics : MonoBehaviour
{
	public virtual void Awake()
	{
		// The click volume is read from the SFX slider's current position, not from stored
		// settings, so an unsaved slider change is heard at once.
		this.SFX = GameObject.Find("SliderSFX");
	}

	public virtual void OnPress(object isDown)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			((UIButtonSound)base.transform.GetComponent(typeof(UIButtonSound))).volume = ((UISlider)this.SFX.GetComponent(typeof(UISlider))).sliderValue;
			GlobalSettings.GrapicQualityTemp = this.Quality;
		}
	}

	public virtual void Main()
	{
	}

	private GlobalSettings GlobalSettings;

	public int Quality;

	private GameObject SFX;
}
