/*
 * On press, saves LevelDifficultyTemp to PlayerPrefs and to GlobalSettings when it differs from
 * the current difficulty.
 */
using UnityEngine;

[System.Serializable]
public class SaveDifficulty : MonoBehaviour{
	private GlobalSettings GlobalSettings;
	public GameObject SaveBG;
	public GameObject SaveLB;
	public bool Switch;

	public SaveDifficulty (){
		Switch = true;
	}

	public void OnPress (bool isDown){
		if(isDown){
			if (global::GlobalSettings.LevelDifficultyTemp != global::GlobalSettings.LevelDifficulty){
				PlayerPrefs.SetInt("LevelDifficulty", global::GlobalSettings.LevelDifficultyTemp);
				// Reading the value back makes the runtime setting match what was saved.
				global::GlobalSettings.LevelDifficulty = PlayerPrefs.GetInt("LevelDifficulty");
			}
		}
	}
}
