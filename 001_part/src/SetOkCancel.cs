/*
 * Prepares the ok/cancel panel at startup. It hands GlobalSettings.OkCancelComponents and this
 * transform to GlobalFunctions helpers, then hides the object until other code shows it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetOkCancel : MonoBehaviour
{
	private GlobalSettings globalSettings;
	private GlobalFunctions GlobalFunctions;

	public virtual void  Start ()
	{
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		}
		// Requires a GlobalSettings in the scene; otherwise globalSettings is still null here.
		global::GlobalFunctions.BuildScreenArrays(globalSettings.OkCancelComponents, gameObject.transform);
		global::GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents, 0, 0);
		global::GlobalFunctions.sortArray(globalSettings.OkCancelComponents, true);
		gameObject.SetActive(false);
	}
	
	public virtual void  Main ()
	{
		
	}

}
