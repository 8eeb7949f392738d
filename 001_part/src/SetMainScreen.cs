/*
 * Builds the main menu's component list and runs the player-name field. Start deactivates the menu
 * when the GUI isn't initialised. When the race-screen flag is set, Start hides the components and
 * lets KillDisable restore them and close the menu. SaveUserName checks, sanitises and stores
 * names that are typed in.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class SetMainScreen : MonoBehaviour
{
	bool RunOnce = true;
	bool Enable = true;
	public GameObject[] buttons;
	GlobalSettings globalSettings;
	GameObject Disable;
	GameObject PlayerName;
	UIInput uiInput;
	UILabel uiLabel;
	

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
		PlayerName = GameObject.Find("PlayerName");
	}
	
	

	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;


		Transform[] transforms = new Transform[transform.childCount];

		for (int i = 0; i < transform.childCount; i++) 
		{
			Transform child = transform.GetChild(i);
			transforms[i] = child;
			// Goes only one level deep: a child that has children adds just those children, not
			// itself, while a childless child is added directly.
			if (child.transform.childCount > 0) 
			{
				for (int j = 0; j < child.transform.childCount; j++) globalSettings.MainScreenComponents.Add(child.transform.GetChild(j).gameObject);
			}
			else
			{
				globalSettings.MainScreenComponents.Add(transform.GetChild(i).gameObject);
			}
		}
		
		if (!GlobalSettings.GUIini)
			gameObject.SetActive(false);
        else if (GlobalSettings.RaceSreenOn) 
		{
			GlobalFunctions.AlphaZero(globalSettings.MainScreenComponents, 0 , 0);
			StartCoroutine("KillDisable");
		}
	
		//  Controls the Player Name field on the Main screen
		//  Also checks for default cheat names
		//  Updates the Player Stats db
		uiInput = PlayerName.GetComponent(typeof(UIInput)) as UIInput;
		uiLabel = uiInput.label;
		// When the stored name is the default, the field's existing label text is left as it is.
		if (GlobalSettings.DriverNames[0] != "Driver 1") 
			uiLabel.text = GlobalSettings.DriverNames[0];
	}
	
	public virtual string SanitzeText(string text)
	{

		
		// Every disallowed character is removed. For example, "Bob!!" and "B!ob" both become "Bob".
		Regex removeRegex =  new Regex("[^a-zA-Z0-9_]");
		text = removeRegex.Replace(text, string.Empty);
		
		return text;
	}
	
	
	public virtual void SaveUserName()
	{
		// These exact inputs are never saved as names; the field is reset to the stored name
		// instead.
		if (UIInput.current.text == "VR46Yam2009") 
			UIInput.current.text = GlobalSettings.DriverNames[0];
		else if (UIInput.current.text == "reset_stars") 
			UIInput.current.text = GlobalSettings.DriverNames[0];
		else if (UIInput.current.text == "single_lap") 
			UIInput.current.text = GlobalSettings.DriverNames[0];
		else if (UIInput.current == null || UIInput.current.text.Length < 3) 
		{
			GlobalFunctions.SetB64String("DriverName", "Driver 1");
			GlobalSettings.DriverNames[0] = "Driver 1";
			UIInput.current.text = "Driver 1";
		}
		else
		{
			// The sanitised text is what gets uploaded, saved and kept in DriverNames[0].
			UIInput.current.text = SanitzeText(UIInput.current.text);
			StartCoroutine(globalSettings.UpdatePlayeName(UIInput.current.text));
			GlobalFunctions.SetB64String("DriverName", UIInput.current.text);
			GlobalSettings.DriverNames[0] = UIInput.current.text;
		}
	}
	
	public virtual IEnumerator KillDisable()
	{
		// After half a second, turns off the Disable object, restores the components to full alpha
		// and deactivates the menu.
		yield return new WaitForSeconds(.5f);
		Disable.SetActive(false);
		GlobalFunctions.AlphaZero(globalSettings.MainScreenComponents, 0, 1);
		gameObject.SetActive(false);
	
	}
}
