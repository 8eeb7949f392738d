/*
 * Opens a help popup when pressed. It activates HelpScreen and a Disable object, then reads a
 * two-element entry (title, then body) from one of HelpFile's four tables. HelpType picks the
 * table and HelpID picks the entry. The title and body are written to the title and text labels,
 * and a coroutine deactivates Disable after tweenTime while HelpScreen stays active. Awake looks
 * up the objects by name, and GameObject.Find only returns active objects, so these must be active
 * when Awake runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;

[Serializable]
public class ShowHelp : MonoBehaviour
{
	GameObject HelpText;
	GameObject HelpScreen;
	GameObject Disable;
	GameObject HelpTitle;
	
	UILabel HelpTitleLable;
	UILabel HelpLable;
	
	GlobalSettings globalSettings;
	HelpFile helpFile;
	
	public float tweenTime = 0.3f;
	
	public helpType HelpType;
	public int HelpID;
	
	public virtual void Awake()
	{
		
		HelpText = GameObject.Find("HelpText");
		Disable = GameObject.Find("Disable");
		HelpTitle = GameObject.Find("HelpTitle");
		HelpScreen = GameObject.Find("HelpScreen");
		
		// If HelpTitle or HelpText was not found, Find returned null and these lookups throw.
		HelpTitleLable = (UILabel) HelpTitle.GetComponent(typeof(UILabel));
		HelpLable = (UILabel) HelpText.GetComponent(typeof(UILabel));

		if(FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		}
		
		if(FindObjectOfType(typeof(HelpFile)))
		{
			helpFile = (HelpFile) FindObjectOfType(typeof(HelpFile));
		}
	}
	
	public virtual void OnPress(object isDown)
	{
		if(RuntimeServices.ToBool(isDown))
		{
			// These empty arrays are placeholders that the matching HelpType branch replaces.
			global::UnityScript.Lang.Array helpTable = new global::UnityScript.Lang.Array();
			global::UnityScript.Lang.Array helpEntry = new global::UnityScript.Lang.Array();
			
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			
			Disable.SetActive(true);
			HelpScreen.SetActive(true);
			// Here AlphaZero gets 1 as its last argument, whereas the hiding screens pass 0.
			GlobalFunctions.AlphaZero(globalSettings.HelpComponents, tweenTime, 1);
		
			// The four checks are independent, but since HelpType holds a single value, at most
			// one of them matches.
			if(HelpType == helpType.Vehicle)
			{
				helpTable = helpFile.SelectVehcile;
				helpEntry = (global::UnityScript.Lang.Array) RuntimeServices.Coerce(helpTable[HelpID], typeof(global::UnityScript.Lang.Array));
			}
				
			if(HelpType == helpType.Help_)
			{
				helpTable = helpFile.HelpTxt;
				helpEntry = (global::UnityScript.Lang.Array) RuntimeServices.Coerce(helpTable[HelpID], typeof(global::UnityScript.Lang.Array));
			}
			
			if(HelpType == helpType.Difficulty)
			{
				helpTable = helpFile.ChangeDifficulty;
				helpEntry = (global::UnityScript.Lang.Array) RuntimeServices.Coerce(helpTable[HelpID], typeof(global::UnityScript.Lang.Array));
			}
			
			if(HelpType == helpType.Settings)
			{
				helpTable = helpFile.ChangeSettings;
				helpEntry = (global::UnityScript.Lang.Array) RuntimeServices.Coerce(helpTable[HelpID], typeof(global::UnityScript.Lang.Array));
			}
			
			// HelpType must be one of the four handled values and HelpID a valid index. Otherwise
			// helpEntry has no elements to read.
			HelpTitleLable.text = (string) RuntimeServices.Coerce(helpEntry[0], typeof(string));
			HelpLable.text = (string) RuntimeServices.Coerce(helpEntry[1], typeof(string));
			
			StartCoroutine("KillScreen");
		}
	}
	
	public virtual IEnumerator KillScreen()
	{
		// The wait matches the duration passed to AlphaZero above, so Disable is switched off once
		// that call's time has passed.
		yield return new WaitForSeconds(tweenTime);
		
		Disable.SetActive(false);
	}
}
