/*
 * Registers the Top 10 screen's objects under this transform and sorts them. Objects whose name
 * has "Tab" or "TabLabel" as its second underscore-separated part go into separate lists. After
 * those lists are sorted, each tab label receives the race title at the same index, and the screen
 * is hidden.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SetTop10Components : MonoBehaviour
{
	GlobalSettings globalSettings;
	
	GlobalFunctions GlobalFunctions;
	
	public virtual void Start()
	{
		if(FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		}
		
		GlobalFunctions.BuildScreenArrays(globalSettings.Top10Components, transform);
		
		globalSettings.Top10Components = GlobalFunctions.sortArray(globalSettings.Top10Components, true);
		
		for(int i = 0; i < globalSettings.Top10Components.length; i++)
		{
			GameObject screenObject = (GameObject) RuntimeServices.Coerce(globalSettings.Top10Components[i], typeof(GameObject));
			// The separator is the char '_'. Example: "X_TabLabel_3" splits into ["X", "TabLabel",
			// "3"]. Names without an underscore give one part and are skipped.
			string[] nameParts = screenObject.name.Split(("_")[0]);
			if(nameParts.Length > 1)
			{
				if(nameParts[1] == "Tab")
				{
					// Push appends to the list, so entries add up if Start runs more than once.
					globalSettings.Top10TabComponents.Push(globalSettings.Top10Components[i]);
				}
				
				if(nameParts[1] == "TabLabel")
				{
					globalSettings.Top10TabLables.Push(globalSettings.Top10Components[i]);
				}
			}
		}
		
		globalSettings.Top10TabComponents = GlobalFunctions.sortArray(globalSettings.Top10TabComponents, true);
		globalSettings.Top10TabLables = GlobalFunctions.sortArray(globalSettings.Top10TabLables, true);
		
		// Labels are matched by position after sorting, so RaceTitles needs at least as many
		// entries as there are tab labels.
		for(int i = 0; i < globalSettings.Top10TabLables.length; i++)
		{
			GameObject tabLabel = (GameObject) RuntimeServices.Coerce(globalSettings.Top10TabLables[i], typeof(GameObject));
			((UILabel) tabLabel.GetComponent(typeof(UILabel))).text = GlobalSettings.RaceTitles[i];
		}
		
		
		// AlphaZero runs with zero time just before the screen is deactivated.
		GlobalFunctions.AlphaZero(globalSettings.Top10Components, 0, 0);
		gameObject.SetActive(false);
	}
}
