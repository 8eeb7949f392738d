/*
 * At startup, collects this screen's child objects into the shared BuyErrorComponents list, sets
 * them to zero alpha and sorts them, then deactivates the screen until something shows it.
 */
using UnityEngine;

public class SetBuyErrorScreen : MonoBehaviour
{
	GlobalSettings globalSettings;
	GlobalFunctions GlobalFunctions;

	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;
					
		GlobalFunctions.BuildScreenArrays(globalSettings.BuyErrorComponents, transform);
		GlobalFunctions.AlphaZero(globalSettings.BuyErrorComponents, 0 , 0);
		GlobalFunctions.sortArray(globalSettings.BuyErrorComponents, true);
		gameObject.SetActive(false);
	}
}
