/*
 * A race selection button. Awake finds shared scene objects by name, shows this race's title, and
 * registers Value and title in the global race arrays at RaceID. On press-down, the button makes
 * this race the current level and shows the Disable object. If the race is still locked, it
 * unlocks and saves it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SelectRace : MonoBehaviour
{
	public SelectRace()
	{
		this.title = "Title";
		// The default unlock cost in points, used when the scene does not set Value.
		this.Value = 2000;
	}

	public virtual void Awake()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			this.globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
		this.LoadingScreen = GameObject.Find("LoadingScreen");
		this.LoadingBG = GameObject.Find("LoadingBG");
		this.Disable = GameObject.Find("Disable");
		this.LoadImg = (UISprite)this.LoadingBG.GetComponent(typeof(UISprite));
		this.LevelTitle = GameObject.Find("LevelTitle");
		this.LevelTxt = (UILabel)this.LevelTitle.GetComponent(typeof(UILabel));
		this.setSelectRace = (SetSelectRace)base.transform.parent.GetComponent(typeof(SetSelectRace));
		this.Title = base.transform.Find("Title").gameObject;
		((UILabel)this.Title.GetComponent(typeof(UILabel))).text = this.title;
		// Every race button fills its own slot here when it wakes, so RaceID must be a valid index
		// into RaceValues and RaceTitles.
		GlobalSettings.RaceValues[this.RaceID] = this.Value;
		GlobalSettings.RaceTitles[this.RaceID] = this.title;
	}

	public virtual void OnPress(object isDown)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			((UIButtonSound)base.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			GlobalSettings.CurrentRace = this.RaceID;
			LevelInfo.LevelID = this.RaceID;
			LevelInfo.isRace = true;
			GlobalSettings.CurrentLevelTitle = this.title;
			this.Disable.SetActive(true);
			GlobalSettings.CurrentRace = this.RaceID;
			LevelInfo.LevelID = this.RaceID;
			LevelInfo.isRace = true;
			// In RaceLocked, 1 means locked and 0 means unlocked.
			if (GlobalSettings.RaceLocked[this.RaceID] == 1)
			{
				// Race 0 unlocks for free. For any other race, Value is taken from PlayerPoints;
				// for example, 5000 points minus a Value of 2000 leaves 3000.
				if (this.RaceID != 0)
				{
					GlobalSettings.PlayerPoints -= this.Value;
					// The new point total is written with SetSecureInt, then PlayerPrefs.Save
					// flushes it to storage at once.
					GlobalFunctions.SetSecureInt("PlayerP", GlobalSettings.PlayerPoints);
					PlayerPrefs.Save();
				}
				GlobalSettings.RaceLocked[this.RaceID] = 0;
				GlobalFunctions.SaveArray("RLock", GlobalSettings.RaceLocked, true);
				// Only unlocking the last race, at index NoOfRaces − 1, triggers CheckAllUnlock.
				if (this.RaceID == GlobalSettings.NoOfRaces - 1)
				{
					this.globalSettings.CheckAllUnlock();
				}
			}
		}
	}

	public virtual void Main()
	{
	}

	public int RaceID;

	public string title;

	public int Value;

	private GlobalSettings globalSettings;

	private SetSelectRace setSelectRace;

	private UILabel uiLabel;

	private GameObject Points;

	private GameObject Title;

	private GameObject LoadingScreen;

	private GameObject LoadingBG;

	private GameObject LevelTitle;

	private GameObject Disable;

	private UILabel LevelTxt;

	private UISprite LoadImg;
}
