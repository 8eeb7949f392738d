/*
 * Copies this slider's value into the selected vehicle's steering sensitivity and saves the whole
 * per-vehicle array under the key "SteeringSensitivity".
 */
using System;
using UnityEngine;

[Serializable]
public class SetSteeringSensitivity : MonoBehaviour
{
	private UISlider uiSlider;
	public virtual void Awake()
	{
		uiSlider = (UISlider) GetComponent(typeof(UISlider));
	}
	
	public virtual void SaveSteering()
	{
		// SteeringSensitivityTemp is updated as well, so it holds the value that was just saved.
		GlobalSettings.SteeringSensitivityTemp = uiSlider.sliderValue;
		GlobalSettings.SteeringSensitivity[GlobalSettings.VehicleChoice] = GlobalSettings.SteeringSensitivityTemp;
		
		GlobalFunctions.SaveArray("SteeringSensitivity", (Array) GlobalSettings.SteeringSensitivity, false);
	}
}
