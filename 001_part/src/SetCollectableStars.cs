/*
 * Shows star pickups for the current difficulty at start and on each frame a restart is flagged.
 * When a race finishes outside a replay, it hides them all once. Unlike the repair pickups,
 * entering a replay does not re-show them.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SetCollectableStars : MonoBehaviour
{
	        bool	ReplayOnce;
	[HideInInspector]
	public 	bool	switchOff = true;
	[HideInInspector]
	public 	bool	ResetAllStars;

	
	public new virtual void Start (){
		SetAllStars(true);
	}
	
	public new virtual void Update (){
		if((GlobalSettings.ReStartRace)){
			switchOff = true;
			SetAllStars(true);
		}
		if((!GlobalSettings.Replay)&&(GlobalSettings.FinishRace)&&(switchOff)){
			SetAllStars(false);
			switchOff = false;
		}
	}
	
	public virtual void  SetAllStars(bool on){
	       CollectStars		cs;

		for (int i = 0; i < transform.childCount; i++){
			GameObject childGo = transform.GetChild(i).gameObject;
				childGo.SetActive(false);
				cs = (CollectStars)childGo.GetComponent(typeof(CollectStars));

			if(on){
				// Every child is hidden first and needs a CollectStars; at difficulty 2, for
				// example, an Easy_Medium_only star stays hidden while a Medium_Difficult one
				// shows.
				if((int)cs.ActiveOn == GlobalSettings.LevelDifficulty){
					childGo.SetActive(true);
				}else if(cs.ActiveOn == levelOnS.Easy_Medium_Difficult){
					childGo.SetActive(true);
				}else if((cs.ActiveOn == levelOnS.Easy_Medium_only)&&(GlobalSettings.LevelDifficulty < 2)){
					childGo.SetActive(true);
				}else if((cs.ActiveOn == levelOnS.Medium_Difficult)&&(GlobalSettings.LevelDifficulty > 0)){
					childGo.SetActive(true);
			   }
			}
		}
	}	
}
