/*
 * A touch steering checkbox. Awake ticks the checkbox only when this button's state equals
 * GlobalSettings.TouchSteer. A press writes state directly into TouchSteer.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectSteer : MonoBehaviour
{
	public virtual void Awake()
	{
		this.SFX = GameObject.Find("SliderSFX");
		this.uiCheckbox = (UICheckbox)base.transform.GetComponent(typeof(UICheckbox));
		if (this.state == GlobalSettings.TouchSteer)
		{
			this.uiCheckbox.isChecked = true;
		}
		else
		{
			this.uiCheckbox.isChecked = false;
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			((UIButtonSound)base.transform.GetComponent(typeof(UIButtonSound))).volume = ((UISlider)this.SFX.GetComponent(typeof(UISlider))).sliderValue;
			// This sets the live TouchSteer value, not TouchSteerTemp, so the choice takes effect
			// before SaveSettings stores it.
			GlobalSettings.TouchSteer = this.state;
		}
	}

	public virtual void Main()
	{
	}

	private GlobalSettings GlobalSettings;

	private UICheckbox uiCheckbox;

	public int state;

	private GameObject SFX;
}
