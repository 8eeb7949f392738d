/*
 * On press, checks only the Levels checkbox whose index equals GlobalSettings.LevelDifficulty.
 */
using UnityEngine;

[System.Serializable]
public class ResetDifficulty : MonoBehaviour{
	public GameObject[] Levels;
	private UICheckbox uiCheckbox;
	private bool pressed;
	private GlobalSettings globalSettings;

	public void Start () {
		if(FindObjectOfType(typeof(GlobalSettings)))
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
	}

	public void OnPress (bool isDown){
		if(isDown){
			for(int i=0; i<Levels.Length; i++){
				uiCheckbox = (UICheckbox) Levels[i].GetComponent(typeof(UICheckbox));
				// With three levels and LevelDifficulty 1, only the second box is checked, and a
				// value out of range leaves all boxes unchecked.
				if(i==GlobalSettings.LevelDifficulty)
					uiCheckbox.isChecked = true;
				else
					uiCheckbox.isChecked = false;
			}
		}
	}
}
