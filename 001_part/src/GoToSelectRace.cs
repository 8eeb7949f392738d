/*
 * Opens the race selection screen when its button is pressed. It shows the selection panel and the
 * input blocker, then restyles every race and replay button from the unlock and progress values
 * held statically in GlobalSettings. It also writes a status line about the next unlock and, after
 * one tween period, hides the blocker and the screen this button sits on. Awake caches the scene
 * objects and the GlobalSettings instance, so SetState relies on Awake having run while those
 * objects were active.
 */
using System;
using UnityEngine;

[Serializable]
public class GoToSelectRace : MonoBehaviour
{
	public GameObject SelectRace;
	
	private GameObject Disable;
	private GameObject mainScreen;
	private GameObject RaceStatus;
	private UILabel uiLabel;
	private SelectRace selectRace;
	private LoadReplay loadReplay;
	
	/// <summary>
	/// SetState fills these from the race after RaceProgress (its price and title), and fills Title
	/// from the race at RaceProgress.
	/// </summary>
	private int RequiredPoints;
	private string Title;
	private string TitleNext;
	/// <summary>
	/// Seconds each fade takes. KillScreen waits the same time, so the old screen is hidden only
	/// after the fades started here have had their full duration.
	/// </summary>
	public float tweenTime = 0.5f;
	
	private GlobalSettings globalSettings;	
	
	public void Awake()
	{
		Disable = GameObject.Find("Disable");
		mainScreen = GameObject.Find("mainScreen");
		RaceStatus = GameObject.Find("RaceStatus");
		
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		// Find returns null when no active RaceStatus object exists, so this line then throws.
		uiLabel = (UILabel)RaceStatus.GetComponent(typeof(UILabel));
	}
	
	
	public void OnPress(object isDown){
		// Acts on press-down only; the release call carries false and is ignored.
		if (isDown is bool && (bool)isDown)
		{
			((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			// The screen is built before the blocker-hiding coroutine starts, so its tweens are
			// already running when the wait begins.
			SetState(tweenTime);
			
			GlobalSettings.RaceSreenOn = true;
			StartCoroutine("KillScreen");
		}
	}
	
	public void SetState(float tweenTime){
		
		// u ends as the RaceID of the last race button, in component order, whose race is
		// unlocked, or 0 if none is. It drives the status text after the loop.
		int u = 0;
		string RReq;
		string preTitle;
		
		float alpha = 1.0f;
		
		// turn on Race Select
		SelectRace.SetActive(true);
		Disable.SetActive(true);
		
		// turn on each race child
		for (int i=0; i< globalSettings.SelectRaceComponents.length ; i++){
			
			GameObject gobjRace = (GameObject)globalSettings.SelectRaceComponents[i];
			int gobjCount = gobjRace.transform.childCount;
			bool SimpleUnlock = false;
			bool UserUnlock = false;
			
			
			if (gobjRace.name.StartsWith("Race")){ // Race Buttons
				
				
				selectRace = (SelectRace)gobjRace.GetComponent("SelectRace");
				
				if (GlobalSettings.RaceLocked[selectRace.RaceID] == 0) u = selectRace.RaceID;
				
				
				// Race 0 is always open. A locked race becomes UserUnlock only when it is the race
				// right after RaceProgress, the progress race is unlocked, and the player can pay
				// its Value. For example, with RaceProgress 2, race 2 unlocked, race 3 costing
				// 4000 and 4500 points, race 3 gets UserUnlock.
				if (selectRace.RaceID == 0)  SimpleUnlock = true;
				else if (GlobalSettings.RaceLocked[selectRace.RaceID]==0)  SimpleUnlock = true;
				else if (selectRace.Value <= GlobalSettings.PlayerPoints &&
							selectRace.RaceID == GlobalSettings.RaceProgress+1 &&
							GlobalSettings.RaceLocked[GlobalSettings.RaceProgress] == 0)  UserUnlock = true;
				
				if (selectRace.RaceID == GlobalSettings.RaceProgress +1){
					RequiredPoints = selectRace.Value;
					TitleNext = selectRace.title;
				}
				if (selectRace.RaceID == GlobalSettings.RaceProgress) Title = selectRace.title;
				
				if (SimpleUnlock) {
					alpha = 1.0f;
					
					gobjRace.collider.enabled = true;
					
					for (int j=0; j< gobjCount; j++) {
						
						GameObject gobj = gobjRace.transform.GetChild(j).gameObject;
						
						// ------------ Turn on each element -------
						
						if (gobj.name == "Title" || gobj.name.Substring(0,2) =="ra" || gobj.name.Substring(0,2) =="Lo" ){
							
							if (gobj.name.Substring(0,2) =="ra") ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "Race_"+selectRace.RaceID ;
							if (gobj.name.Substring(0,2) =="Lo") ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "clear" ;
							
							TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, 1);
						}
						
						// An open race shows no price, so the price backdrop and price text are
						// blanked.
						if(gobj.name == "ULBG") ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "clear";
						if (gobj.name == "Points") ((UILabel)gobj.GetComponent(typeof(UILabel))).text = string.Empty;
					}
					
				}
				else {
					
					// Locked or purchasable race: the price shows on a countdownBG backdrop. With
					// UserUnlock the title and image fade to full and the button stays clickable.
					// Otherwise they fade to half, the image becomes LockedRace and the collider
					// is turned off.
					for (int j=0; j< gobjCount; j++) {
						
						GameObject gobj = gobjRace.transform.GetChild(j).gameObject;
						
						// ------------ Turn on each element -------
						
						if (gobj.name == "ULBG") ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "countdownBG" ;
						if (gobj.name == "Points"){
							((UILabel)gobj.GetComponent(typeof(UILabel))).text = "$"+selectRace.Value ;
						}
						
						if (gobj.name == "Title" || gobj.name.Substring(0,2) == "ra"){
							
							if (UserUnlock){
								
								TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, 1);
								if (gobj.name.Substring(0,2) =="ra") ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "Race_"+selectRace.RaceID ;
								gobjRace.collider.enabled = true;
							}
							else {
								TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, .5f);
								gobjRace.collider.enabled = false;
								
								if (gobj.name.Substring(0,2) == "ra") ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "LockedRace" ;
							}
						}
						
						if (gobj.name == "Points") {
							
							if(!UserUnlock) TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, .5f);
							else TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, 1);
						}
						
						// The padlock and its backdrop stay fully visible in both cases; only the
						// padlock sprite changes to show whether the race can be bought now.
						if (gobj.name == "Locked" || gobj.name == "ULBG"){
							if (gobj.name == "Locked") {
								if (UserUnlock) ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "ULPadlock";
								else ((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "Padlock";
							}
							TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, 1);
							
						}
						
					}				
				}
				
				
				// ------------ Replays -------
			}else if (gobjRace.name.StartsWith("Replay")){ // Replay buttons
				
				gobjCount = gobjRace.transform.childCount;
				loadReplay = (LoadReplay)gobjRace.GetComponent("LoadReplay");
				
				// Replay buttons start hidden. They are shown only for tracks that already have a
				// saved replay key, or whose race is unlocked.
				gobjRace.SetActive(false);
				
				// turn on button if unlocked by race
				if (!PlayerPrefs.HasKey("R_"+loadReplay.ReplayID+"_VP")){ // replays always display last one of each track
					
					// Unlocked track with no saved replay: the button is shown greyed out with its
					// collider off, so it cannot be pressed.
					if (GlobalSettings.RaceLocked[loadReplay.ReplayID] == 0){
						
						gobjRace.SetActive(true);
						gobjRace.collider.enabled = false;
						
						for (int j=0; j< gobjCount; j++) {
							TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, 1);
							
							GameObject gobj = gobjRace.transform.GetChild(j).gameObject;
							
							if (gobj.name == "Replay") {
								((UILabel)gobj.GetComponent(typeof(UILabel))).text = "! No Replay !";
								((UIWidget)gobj.GetComponent(typeof(UILabel))).color = new Color(.6f, .6f, .6f, 1);
							}
							
							if (gobj.name == "RoundArrow") ((UIWidget)gobj.GetComponent(typeof(UISprite))).color = new Color(.6f, .6f, .6f, 1);
						}
					}
				}
				else {
					
					// A saved replay exists: the button is shown and faded in, and its collider is
					// left as it was.
					gobjRace.SetActive(true);
					for (int j=0; j< gobjCount; j++) TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, 1);
				}
				
			}else if (gobjCount == 0){
				TweenAlpha.Begin((GameObject)globalSettings.SelectRaceComponents[i], tweenTime, 1);
			}else{
				for (int j=0; j< gobjCount; j++) {
					
					GameObject gobj = gobjRace.transform.GetChild(j).gameObject;
					
					// ------------ Turn on each element -------
					
					alpha = 1.0f;	
					
					
					TweenAlpha.Begin(gobjRace.transform.GetChild(j).gameObject, tweenTime, alpha);
					
				}				
			}
		}
		
		// The status line is built from u. For example, with u 1, RaceProgress 1, PlayerPoints
		// 3200 and RaceValues[2] 5000, it reads "You need $1800 to Unlock " plus RaceTitles[2]. If
		// RaceProgress is below u, it asks the player to complete race u first.
		if (u < GlobalSettings.NoOfRaces-1){
			RReq = " to Unlock "+ GlobalSettings.RaceTitles[u+1];
			
			if (GlobalSettings.RaceProgress < u) preTitle ="Complete the " + GlobalSettings.RaceTitles[u] + RReq;
			else {
				if (GlobalSettings.PlayerPoints < GlobalSettings.RaceValues[u+1]) 
				preTitle = "You need $" +
					(GlobalSettings.RaceValues[u+1] - GlobalSettings.PlayerPoints) + RReq;
				else preTitle = "You Have Enough $ "+ RReq;
			}
		}
		else{
			// When u is the last race, the text says all races are completed if RaceProgress has
			// reached the last index, and otherwise that all are unlocked.
			if (GlobalSettings.RaceProgress == GlobalSettings.NoOfRaces-1) preTitle = "Well done, you have completed all the races";
			else preTitle = "Well done, you have Unlocked all the races" ;
		}
		
		uiLabel.text = preTitle;
	}
	
	
	public System.Collections.IEnumerator KillScreen()
	{
		// Runs once SetState's fades have had tweenTime, then drops the blocker and hides this
		// button's parent screen.
		yield return new WaitForSeconds(tweenTime);
		Disable.SetActive(false);
		transform.parent.gameObject.SetActive(false);
	}
	
	public void Main(){}
}
