/*
 * Shows repair pickups for the current difficulty at start, on restart and on entering a replay.
 * When a race finishes outside a replay, it hides them all once.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SetCollectableRepairs : MonoBehaviour
{	
	bool	ReplayOnce;
	bool	switchOff = true;
	
	public new virtual void Start (){
		SetForDifficulty(true);	
	}
	
	public new virtual void Update (){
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
		
		if((!GlobalSettings.Replay)&&(GlobalSettings.FinishRace)&&(switchOff)){
			SetForDifficulty(false);
			switchOff = false;	
		}
	}
	
	public virtual void  SetForDifficulty(bool on){
		CollectRepair		cr;
		for (int i = 0; i < transform.childCount; i++){
			GameObject childGo = transform.GetChild(i).gameObject;
				childGo.SetActive(false);
			if(on){
				cr = (CollectRepair)childGo.GetComponent(typeof(CollectRepair));
				// Each child needs a CollectRepair and shows when ActiveOn as a number is at least
				// LevelDifficulty, so ActiveOn 1 shows at difficulties 0 and 1 but not 2.
				if((int)cr.ActiveOn >= GlobalSettings.LevelDifficulty)childGo.SetActive(true);
			}
		}	
	}
}
