/*
 * Prepares the quit/cancel panel at startup. It hands GlobalSettings.QuitCancelComponents and this
 * transform to GlobalFunctions helpers, then hides the object until other code shows it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetQuitCancel : MonoBehaviour
{
	private GlobalSettings globalSettings;
	private GlobalFunctions GlobalFunctions;

	public virtual void  Start ()
	{
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		}
		global::GlobalFunctions.BuildScreenArrays(globalSettings.QuitCancelComponents, gameObject.transform);
		global::GlobalFunctions.AlphaZero(globalSettings.QuitCancelComponents, 0, 0);
		global::GlobalFunctions.sortArray(globalSettings.QuitCancelComponents, true);
		// Unity calls Start only once, so activating the panel again later skips this setup.
		gameObject.SetActive(false);
	}
	
	public virtual void  Main ()
	{
		
	}

}
