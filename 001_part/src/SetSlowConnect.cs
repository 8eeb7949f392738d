/*
 * Prepares the slow-connection panel at startup. It hands GlobalSettings.SlowConnectComponents and
 * this transform to GlobalFunctions helpers, then hides the object until other code shows it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetSlowConnect : MonoBehaviour
{
	private GlobalSettings globalSettings;

	public virtual void  Start ()
	{
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		}
		// Requires a GlobalSettings in the scene; otherwise globalSettings is still null here.
		GlobalFunctions.BuildScreenArrays(globalSettings.SlowConnectComponents, gameObject.transform);
		GlobalFunctions.AlphaZero(globalSettings.SlowConnectComponents, 0, 0);
		GlobalFunctions.sortArray(globalSettings.SlowConnectComponents, true);
		gameObject.SetActive(false);
	}

	public virtual void  Main ()
	{
		
	}
}
