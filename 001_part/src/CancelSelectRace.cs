/*
 * On press-down, drops the pending race choice by copying the static RaceChoice back into
 * RaceChoiceTemp.
 */
using System;
using UnityEngine;

[Serializable]
public class CancelSelectRace : MonoBehaviour
{
	private GlobalSettings GlobalSettings;

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			global::GlobalSettings.RaceChoiceTemp = global::GlobalSettings.RaceChoice;
		}
	}

	public virtual void Main()
	{
		
	}
}
