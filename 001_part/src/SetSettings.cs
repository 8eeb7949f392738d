/*
 * Prepares the settings panel at startup, ticks the graphics-quality checkbox that matches
 * GlobalSettings.GrapicQuality, then hides the panel.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetSettings : MonoBehaviour
{
	private UICheckbox uiCheckbox;
	public GameObject[] GraphicQuality;
	private GlobalSettings globalSettings;

	public virtual void  Start ()
	{
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		}
		GlobalFunctions.BuildScreenArrays(globalSettings.SettingsComponents, gameObject.transform);
		GlobalFunctions.AlphaZero(globalSettings.SettingsComponents, 0, 0);
		// Array order must match the quality levels: with GrapicQuality 1, element 1 is checked
		// and the other Graphics checkboxes are cleared.
		for (int i = 0; i < GraphicQuality.Length; i++)
		{
			uiCheckbox = (UICheckbox)GraphicQuality[i].GetComponent(typeof(UICheckbox));
			// Checkboxes not named Graphics are left unchanged.
			if (uiCheckbox.name == "Graphics")
			{
				if (i == GlobalSettings.GrapicQuality)
				{
					uiCheckbox.isChecked = true;
				}
				else
				{
					uiCheckbox.isChecked = false;
				}
			}
		}
		gameObject.SetActive(false);
	}
	
	public virtual void  Main ()
	{
		
	}
}
