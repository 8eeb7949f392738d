/*
 * Prepares the difficulty screen at startup: registers its child components and hides them, ticks
 * the checkbox matching the saved difficulty, then deactivates the screen.
 */
using UnityEngine;

public class SetDifficultyScreen : MonoBehaviour
{
	GlobalFunctions GlobalFunctions;
	UICheckbox uiCheckbox;
	public GameObject[] checkBoxes;
	GlobalSettings globalSettings;

	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;
					
		GlobalFunctions.BuildScreenArrays(globalSettings.DifficultyComponents, transform);
		GlobalFunctions.AlphaZero(globalSettings.DifficultyComponents, 0 , 0);
		
		// A box's index in checkBoxes is its difficulty level: with LevelDifficulty 1, only the
		// second box is checked; a value outside the array leaves every box unchecked.
		for (int i = 0; i < checkBoxes.Length; i++)
		{
			uiCheckbox = checkBoxes[i].GetComponent(typeof(UICheckbox)) as UICheckbox;
			
			if (i == GlobalSettings.LevelDifficulty)
				uiCheckbox.isChecked = true;
			else
				uiCheckbox.isChecked = false;
		}
		gameObject.SetActive(false);
	}
}
