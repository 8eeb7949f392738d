/*
 * Shows the online top 10 table. A press starts a POST to the scores server together with a 0.2
 * second timer that raises a slow-connection overlay if the reply is late. A successful reply is
 * cached in PlayerPrefs under "Top10"; on an error the last cached text is used instead. Either
 * way, parseTop10 parses the text into per-track arrays and writeTop10Data writes them into the
 * row widgets for TrackID. Setting cancel before the reply arrives makes GetTop10 drop that reply.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GoToTop10 : MonoBehaviour
{
	private GameObject Disable;
	private GameObject Top10;
	private GameObject slowConnect;
	
	
	private GlobalSettings globalSettings;
	private UILabel Status;
	private bool isSlowConnect;
	
	[HideInInspector]
	public int TrackID;
	
	[HideInInspector]
	public bool cancel;
	
	
	/// <summary>
	/// Indexed [track, rank] as 4 by 10. Each parseTop10 call rebuilds them, and it must run before
	/// writeTop10Data.
	/// </summary>
	private string[,] Top10Players;
	private float[,] Top10Time;
	private string[,] Top10VehicleSkin;
	
	
	public void Awake()
	{
		Disable = GameObject.Find("Disable");
		Top10 = GameObject.Find("Top10");
		slowConnect = GameObject.Find("SlowConnect");
		Status = (UILabel)GameObject.Find("Top10Status").GetComponent(typeof(UILabel));
		
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
	}
	
	
	public void LateUpdate()
	{

	}
	
	public void OnPress(object isDown){
		if (isDown is bool && (bool)isDown)
		{
			StartCoroutine("GetTop10");
			// Both coroutines run together; whichever finishes first decides whether the overlay
			// appears.
			StartCoroutine("SlowConnectINI");
		}
	}
	
	
	public System.Collections.IEnumerator GetTop10(){
		Disable.SetActive(true);
		
		string url = "http://www.scores-server.example/php/top10.php?ID="+GlobalSettings.InstallID;
		WWWForm form = new WWWForm();
        form.AddField("pass", "YOUR_SERVER_PASSWORD");
		form.AddField("Top10", "GetTop10");
        WWW www = new WWW(url, form);
		yield return www;
		
		// cancel is cleared here, so it discards only the one pending reply.
		if (cancel) {
			cancel = false;
			yield break;
		}
		
		// Answered or failed: when the overlay is already showing, it fades out before it is
		// hidden; otherwise the pending timer is cancelled.
		if (!slowConnect.activeSelf) StopCoroutine("SlowConnectINI");
		else {
			GlobalFunctions.AlphaZero(globalSettings.SlowConnectComponents, .2f, 0);
			StartCoroutine("KillConnectINI");
		}
		
		if (!string.IsNullOrEmpty(www.error))
        {
			Top10.SetActive(true);
			Disable.SetActive(false);
			Status.text = "working off-line";
			Status.color = new Color(1, 0, 0, 1);
			// Off-line fallback: a missing key gives an empty string, which parses to an empty
			// table that shows dashes.
			parseTop10(PlayerPrefs.GetString("Top10"));
			writeTop10Data(TrackID);
			GlobalFunctions.AlphaZero(globalSettings.Top10Components, .3f, 1);
			
		}
		else{
			// Save to Player Prefs
			PlayerPrefs.SetString("Top10", www.text);
			Top10.SetActive(true);
			Status.text = "connected to server";
			Status.color = new Color(0, 1, 0, 1);
			parseTop10(PlayerPrefs.GetString("Top10"));
			writeTop10Data(TrackID);
			GlobalFunctions.AlphaZero(globalSettings.Top10Components, .3f, 1);
			
			Disable.SetActive(false);
		}
	}
	
	public void writeTop10Data(int trackID){
		float tempTime;
		
		for (int i=0; i< globalSettings.Top10Components.length ; i++){
			
			GameObject Top10Level = null;
			GameObject Top10Data = null;
			int j = 0;
			
			Top10Level = (GameObject)globalSettings.Top10Components[i];
			
			
			// Only the first ten components are rows; index i is the rank shown.
			if (i < 10) {
				
				int Top10cCount = Top10Level.transform.childCount;
				
				
				for (j=0; j< Top10cCount; j++) {
					
					Top10Data = Top10Level.transform.GetChild(j).gameObject;
					
					if (Top10Data.name == "Icon") if (Top10VehicleSkin[trackID, i] == null) ((UISprite)Top10Data.GetComponent(typeof(UISprite))).spriteName = "clear";
													else ((UISprite)Top10Data.GetComponent(typeof(UISprite))).spriteName = Top10VehicleSkin[trackID, i];
					if (Top10Data.name == "Player") {
						string driver = "---------";
						
						// "Driver 1" with a time becomes Anonymous Dude, and an empty name with a
						// time becomes No Longer Active. An empty name with time 0 is shown blank;
						// a null name keeps the dashes.
						if (Top10Players[trackID, i] == "Driver 1" && Top10Time[trackID, i] > 0) driver = "Anonymous Dude";
						else if (Top10Players[trackID, i] == string.Empty && Top10Time[trackID, i] > 0) driver = "No Longer Active";
						else if (Top10Players[trackID, i] != null) driver = Top10Players[trackID, i];
						
						
						((UILabel)Top10Data.GetComponent(typeof(UILabel))).text = driver;
					}
					if (Top10Data.name == "Time") {
						tempTime = Top10Time[trackID, i];
						
						// For example, 75.25 gives minutes 1, seconds 15 and fraction 25, so the
						// text is 01'15"25. A time of 0 or less shows dashes instead.
						int minutes = (int) (tempTime/60);
              			int seconds = (int) (tempTime%60);
              			int fraction = (int) ((tempTime*100)%100);
						
						if (tempTime > 0) ((UILabel)Top10Data.GetComponent(typeof(UILabel))).text = String.Format ("{0:00}'{1:00}\"{2:00}", minutes, seconds, fraction);
						else ((UILabel)Top10Data.GetComponent(typeof(UILabel))).text = "-- ' -- \" --";
					}
				}
				            
			} // end if i
			
		} // for i
	}

	//----------------------------------------------------
    // Splits the top 10 data into
    // player name, time and vehicle skin per track
	public void parseTop10(string data){
		Top10Players = new string[4,10];
		Top10Time = new float[4,10];
		Top10VehicleSkin = new string[4, 10];
		
		// Tracks are split on |, entries on + and fields on ~, as name~time~skin. For example,
		// "A~62.5~s1+B~70|C~55" fills track 0 ranks 0 and 1 (B has no skin) and track 1 rank 0.
		string[] tracks = data.Split("|"[0]);
		// Fewer than two tracks, as with an empty string, leaves every slot empty.
		if (tracks.Length < 2) return;
		
		// Tracks past 4 and entries past 10 are dropped. An entry without a time is skipped,
		// leaving its slot null and 0.
		int trackCount = Mathf.Min(tracks.Length, Top10Players.GetLength(0));
		
		for (int j=0; j<trackCount; j++){
			string[] scores = tracks[j].Split("+"[0]);
			int scoreCount = Mathf.Min(scores.Length, Top10Players.GetLength(1));
			
			for (int i=0; i<scoreCount; i++){
				string[] player = scores[i].Split("~"[0]);
				if (player.Length > 1){
					Top10Players[j, i] = player[0];
					Top10Time[j, i] = UnityBuiltins.parseFloat(player[1]);
					if (player.Length > 2) Top10VehicleSkin[j, i] = player[2];
				} // end if player.length
			} // end for scores
		} // end for tracks
	} // end parseTop10
	
	
	public System.Collections.IEnumerator SlowConnectINI(){
		// Fires only if GetTop10 has not stopped it within 0.2 seconds.
		yield return new WaitForSeconds(.2f);
		
		slowConnect.SetActive(true);
		GlobalFunctions.AlphaZero(globalSettings.SlowConnectComponents, .3f, 1);
		
	}
	
	public System.Collections.IEnumerator KillConnectINI(){
		// Waits out the 0.2 second fade-out started in GetTop10 before hiding the overlay.
		yield return new WaitForSeconds(.2f);
		
		slowConnect.SetActive(false);
	}
	
	public void Main(){}
}
