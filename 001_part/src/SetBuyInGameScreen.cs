/*
 * Registers the in-game buy screen's children in BuyComponents, sets them fully transparent and
 * stores the sorted list back into the settings, then deactivates the screen so it starts hidden.
 */
using UnityEngine;

public class SetBuyInGameScreen : MonoBehaviour
{
	GlobalSettings globalSettings;
	GlobalFunctions GlobalFunctions;
	
	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;
					
		GlobalFunctions.BuildScreenArrays(globalSettings.BuyComponents, transform);
		GlobalFunctions.AlphaZero(globalSettings.BuyComponents, 0 , 0);
		globalSettings.BuyComponents = GlobalFunctions.sortArray(globalSettings.BuyComponents, true);
		gameObject.SetActive(false);

	}
}
