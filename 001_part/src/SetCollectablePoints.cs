using System;
using UnityEngine;

[System.Serializable]
public class SetCollectablePoints : MonoBehaviour
{
	bool	ReplayOnce;
	bool	switchOff = true;

	/// <summary>
	/// Shows the collectables matching the current difficulty when the scene starts.
	/// </summary>
	public new virtual void Start (){
		SetForDifficulty(true);
	}
	
	public new virtual void Update (){
		// This runs on every frame during which ReStartRace stays set, and re-arms the hiding
		// at the finish.
		if(GlobalSettings.ReStartRace){SetForDifficulty(true); switchOff = true;}
		
		if(GlobalSettings.Replay){
			if(!ReplayOnce){	
				SetForDifficulty(true);
				ReplayOnce = true;
				switchOff = true;
			}
		}else{
			ReplayOnce = false;
		}
		
		// Collectables are hidden once, when the race finishes outside a replay; entering a replay
		// or a restart re-arms this.
		if((!GlobalSettings.Replay)&&(GlobalSettings.FinishRace)&&(switchOff)){
			SetForDifficulty(false);
			switchOff = false;
		}
	}
	
	/// <summary>
	/// Everything is hidden first, and with on set only the matching entries come back; difficulty
	/// 0, 1 and 2 are assumed.
	/// </summary>
	public virtual void  SetForDifficulty(bool on){
	       CollectPoints		cp;
		for (int i = 0; i < transform.childCount; i++){
			GameObject childGo = transform.GetChild(i).gameObject;
				childGo.SetActive(false);
				cp = (CollectPoints)childGo.GetComponent(typeof(CollectPoints));

			if(on){
				if((int)cp.ActiveOn == GlobalSettings.LevelDifficulty){
					childGo.SetActive(true);
				}else if(cp.ActiveOn == levelOn.Easy_Medium_Difficult){
					childGo.SetActive(true);
				}else if((cp.ActiveOn == levelOn.Easy_Medium_only)&&(GlobalSettings.LevelDifficulty < 2)){
					childGo.SetActive(true);
				}else if((cp.ActiveOn == levelOn.Medium_Difficult)&&(GlobalSettings.LevelDifficulty > 0)){
					childGo.SetActive(true);
				}
			}
		}
	}	
}
