/*
 * Starts a race or challenge replay from a menu button. Awake finds the loading UI and picks race
 * or challenge mode from the parent's name. On release, the press stores the replay settings in
 * GlobalSettings, shows the loading screen and starts Load, which loads the level after one
 * second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadReplay : MonoBehaviour {
    public int ReplayID;
    private string type;
    private string Loadtype;
    private GlobalSettings globalSettings;
    private GameObject LoadingScreen;
    private GameObject LoadingBG;
    private GameObject LevelTitle;
    private GameObject Quit;
    private GameObject Disable;
    private UISprite LoadImg;
    private UILabel LevelTxt;

public LoadReplay()
{
	// These are the race defaults; Awake switches to "C"/"Challenge" when the parent is
	// SelectChallenge.
	this.type = "R";
	this.Loadtype = "Race";
}

 public virtual void Awake()
{
  if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)) != null)
  {this.globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));}
	this.LoadingScreen = GameObject.Find("LoadingScreen");
	this.LoadingBG = GameObject.Find("LoadingBG");
	this.Disable = GameObject.Find("Disable");
	this.LoadImg = (UISprite) this.LoadingBG.GetComponent(typeof(UISprite));
	this.LevelTitle = GameObject.Find("LevelTitle");
	this.LevelTxt = (UILabel) LevelTitle.GetComponent(typeof(UILabel));
	if (this.transform.parent.name == "SelectChallenge")
	{
		this.type = "C";
		this.Loadtype = "Challenge";
	}
}

 public virtual void OnPress(object  isDown)
{
	// Press-down only sets the click volume; the replay starts on release.
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
	{
		((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
	}

	if (!Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
	{
		GlobalSettings.isGUI=false;
		GlobalSettings.Replay=true;
		this.Disable.SetActive(true);

		this.LoadingScreen.SetActive(true);

		// Gives a key such as "R_3" for race replay 3.
		GlobalSettings.ReplayID=this.type+"_"+this.ReplayID.ToString();

		// Difficulty, vehicle and title lookups run only for race replays.
		if(this.type=="R")
		{
			GlobalSettings.ReplayDifficulty=(int)(GlobalSettings.RaceReplayDifficulty[this.ReplayID]);
			GlobalSettings.ReplayVehicleID=(int)(GlobalSettings.RaceReplayVehicleID[this.ReplayID]);

			this.LevelTxt.text = "Loading: "+GlobalSettings.RaceTitles[this.ReplayID]+" Replay....";
		}

		// Upgrade states come from the saved array named "<type>RepUGStatus_<ReplayID>", as ManageReplay saves it.
		GlobalSettings.UpgradeReplayStatus=(float[])(GlobalFunctions.SetArray(this.type+"RepUGStatus_"+this.ReplayID.ToString(),GlobalSettings.UpgradeReplayStatus,false).ToBuiltin(typeof(float)));

		GlobalFunctions.AlphaZero(this.globalSettings.LoadingComponets,1,1);

		this.StartCoroutine("Load");
	}
}

 public virtual IEnumerator Load()
{
	yield return new WaitForSeconds(1);

	// The scene name is Loadtype_ReplayID, e.g. "Challenge_2" for challenge replay 2.
	Application.LoadLevel(Loadtype+"_"+ReplayID.ToString());
}

 public virtual void Main()
{
}
}
