/*
 * Registers the help screen's child objects in HelpComponents, sets them to alpha zero and
 * deactivates the screen, so it starts hidden until opened.
 */
using UnityEngine;

public class SetHelp : MonoBehaviour
{
	GlobalFunctions GlobalFunctions;
	GlobalSettings globalSettings;

	
	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;

		GlobalFunctions.BuildScreenArrays(globalSettings.HelpComponents, transform);
		GlobalFunctions.AlphaZero(globalSettings.HelpComponents, 0 , 0);
		transform.gameObject.SetActive(false);

	}
}
