/*
 * On press, checks the GraphicQuality checkboxes that match the stored settings and unchecks the
 * others.
 */
using UnityEngine;

[System.Serializable]
public class ResetGraphics : MonoBehaviour{
	public GameObject[] GraphicQuality;
	private GlobalSettings GlobalSettings;
	private UICheckbox uiCheckbox;
	private bool pressed;

	public void OnPress (bool isDown){
		if(isDown){
			for(int i=0; i<GraphicQuality.Length; i++){
				uiCheckbox = (UICheckbox) GraphicQuality[i].GetComponent(typeof(UICheckbox));
				// TouchSteer is offset by 3, so quality 2 with TouchSteer 1 checks elements 2 and
				// 4.
				if(i==global::GlobalSettings.GrapicQuality || i==global::GlobalSettings.TouchSteer+3)
					uiCheckbox.isChecked = true;
				else
					uiCheckbox.isChecked = false;
			}
		}
	}
}
