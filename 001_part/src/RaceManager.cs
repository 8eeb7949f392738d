/*
 * Runs the pre-race countdown and reports its progress through static GlobalSettings flags. Start
 * clears the race flags, sets the lap count and volume, finds the vehicle array and calls Reset to
 * arm timmer. Update then lowers timmer each frame. Whenever the whole-second counter equals
 * GlobalSettings.CountDown, it shows, tweens and sounds a digit. Once the counter reaches zero, it
 * sets StartRace and FirstStart.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RaceManager : MonoBehaviour
{
						GlobalSettings	    GlobalSettings;
						InGameVehicleArray	inGameVehicleArray;
						LapManager    	    lapManager;
						UISprite 		    uiCountDown;
						UISprite 		    uiCountDownBG;

	public				GameObject 		    CountDown;
	public				GameObject 		    CountDownBG;	
	[HideInInspector] public	int			CountDownAmount = 3;		
	public				int[]				DefaultRoute	= new int [4];
	public				bool[]				Competitors		= new bool[]{true,true,true};
	public				int[]				VehicleType		= new int[]{0,1,2};

						Vector3			    CountDownScale;
	[HideInInspector] public 	int		    CountDownCounter;
	public				int		    	    LapAmount = 3;
	[HideInInspector] public 	float		timmer;	
	[HideInInspector] public 	float		PreTimmer;
	[HideInInspector] public 	bool		Record;
	[HideInInspector] public 	int		    lastCountDown;
	public				AudioSource	        Audio;
	[HideInInspector]	float			    RecoredWhen;	
	
	
	public new virtual void Awake(){
	}

	public new virtual void Start (){
		GlobalSettings.FirstStart  = false;
		GlobalSettings.StartRace   = false;
		GlobalSettings.StopSound   = false;

		uiCountDown   = (UISprite)CountDown.GetComponent(typeof(UISprite));
		uiCountDownBG = (UISprite)CountDownBG.GetComponent(typeof(UISprite));
		
		GlobalSettings.CountDown   = CountDownCounter;

		// Outside the editor the lap count comes from SetRaceLapNo for the current race, so the
		// inspector value applies only when running in the editor.
		if(!Application.isEditor)LapAmount = GlobalSettings.SetRaceLapNo[GlobalSettings.CurrentRace];
		GlobalSettings.LapAmount = LapAmount;

		Audio  = (AudioSource)transform.GetComponents(typeof(AudioSource))[0];
		Audio.volume = GlobalSettings.SFX;
		
		PreTimmer = GlobalSettings.PreCountDown + 1;
		if(FindObjectOfType (typeof(InGameVehicleArray)))inGameVehicleArray = (InGameVehicleArray)FindObjectOfType (typeof(InGameVehicleArray));
		
		// Reset reads inGameVehicleArray, so the lookup above has to come first.
		Reset(PreTimmer);
		
		if(GlobalSettings.SingleLap == 1)LapAmount = 1;
	}
		
	public new virtual void Update (){
		if(timmer > 0){
			if(CountDownCounter > 0){
				timmer -= Time.deltaTime;
				// The counter is timmer truncated to whole seconds; once it reaches 0, timmer
				// stops falling here.
				CountDownCounter = (int)(timmer % 60);	
			}
				if(timmer <= RecoredWhen){
					Record = true;
				}else{
					Record = false;
				}
					// Decrementing GlobalSettings.CountDown makes each digit fire once, though the
					// counter holds the same value for many frames.
					if((GlobalSettings.CountDown == CountDownCounter)&&(CountDownCounter > 0)){
						CountDown.SetActive(true);
						CountDownBG.SetActive(true);
						uiCountDown.spriteName = "c" + GlobalSettings.CountDown;
						TweenScale.Begin (CountDown,0,new Vector3(0.6f,0.6f,0.6f));
						TweenScale.Begin (CountDown,1,new Vector3(0.15f,0.15f,0.15f));
						TweenScale.Begin (CountDownBG,0,new Vector3(0.9f,0.9f,0.9f));
						TweenScale.Begin (CountDownBG,1,new Vector3(0.23f,0.23f,0.23f));	
						TweenAlpha.Begin (CountDown,0,1);
						TweenAlpha.Begin (CountDown,1,0);
						TweenAlpha.Begin (CountDownBG,0,1);
						TweenAlpha.Begin (CountDownBG,1,0);
						Audio.volume = GlobalSettings.SFX;
						Audio.Play();
						GlobalSettings.CountDown--;
					}
						// Zeroing timmer stops Update's countdown work until Reset runs again.
						if(CountDownCounter == 0){
							timmer = 0;
							CountDown.SetActive(false);
							CountDownBG.SetActive(false);
							GlobalSettings.StartRace = true;
							GlobalSettings.FirstStart= true;			
						}
		}
	}
	
	public virtual void Reset(float PreTimmer){

		if(!GlobalSettings.Replay) GlobalSettings.FinishRace = false;
		GlobalSettings.PlayerDead = false;

		GlobalSettings.StartRace = false;
		
		CountDown.SetActive(false);
		CountDownBG.SetActive(false);	

	                    GameObject 	Player_0	= (GameObject)inGameVehicleArray.Vehicles[0];

						((LapManager)Player_0.GetComponent (typeof(LapManager))).HalfLap 	 = false;
						((LapManager)Player_0.GetComponent (typeof(LapManager))).HalfLapLast  = false;
						((LapManager)Player_0.GetComponent (typeof(LapManager))).CurrentLap   = 0;		

		GlobalSettings.CountDown = CountDownAmount;
		
		CountDownCounter = CountDownAmount;		
		// With CountDownAmount 3 and PreCountDown 2, PreTimmer is 3 and timmer starts at 7. Digits
		// 3, 2 and 1 appear as timmer drops below 4, 3 and 2, and the race starts when it drops
		// below 1.
		timmer  		= PreTimmer + 1 + GlobalSettings.CountDown;	
		// With those numbers and NoIntroPreCountDown 0 this is 4, so Record turns true as the 3
		// appears.
		RecoredWhen 	= timmer - PreTimmer + GlobalSettings.NoIntroPreCountDown;
	}
}
