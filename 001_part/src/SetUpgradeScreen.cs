/*
 * Registers the upgrade screen's child objects in GlobalSettings.UpgradesComponents, applies
 * AlphaZero to them with zero time, and deactivates the screen so it starts out hidden.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SetUpgradeScreen : MonoBehaviour
{
	GlobalFunctions GlobalFunctions;
	
	
	GlobalSettings globalSettings;
	
	public virtual void Start()
	{
		if(FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		}

		GlobalFunctions.BuildScreenArrays(globalSettings.UpgradesComponents, transform);
		GlobalFunctions.AlphaZero(globalSettings.UpgradesComponents, 0, 0);
		gameObject.SetActive(false);
	}
}
