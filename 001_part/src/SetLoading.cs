/*
 * Registers the loading screen's children in LoadingComponets, sets them to zero alpha and hides
 * the screen; the vehicle-select start button later shows it again.
 */
using UnityEngine;

public class SetLoading : MonoBehaviour
{
	GlobalSettings globalSettings;
	GameObject LoadingBG;
	
	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;
		GlobalFunctions.BuildScreenArrays(globalSettings.LoadingComponets, transform);
		GlobalFunctions.AlphaZero(globalSettings.LoadingComponets, 0 , 0);
		transform.gameObject.SetActive(false);
	}
}
