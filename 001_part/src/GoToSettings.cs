/*
 * Opens the settings screen when its button is pressed. It shows the input blocker and loads the
 * volume sliders and the graphics and steering working copies from GlobalSettings. It then fades
 * in each settings component and its children, activates the Settings panel and, after one tween
 * period, hides the blocker and the screen holding this button. Sliders are found in Awake and the
 * GlobalSettings instance in Start, so presses rely on Start having run.
 */
using System;
using UnityEngine;

[Serializable]
public class GoToSettings : MonoBehaviour
{
	public GameObject Settings;
	
	private GameObject Disable;
	private GameObject MVol;
	private GameObject SFX;
	
	private UISlider sliderMVol;
	private UISlider sliderSFX;
	
	private UICheckbox uiCheckbox;
	private bool pressed;
	public float tweenTime = 0.5f;
	
	private GlobalSettings globalSettings;
	
	public void Awake()
	{
		Disable = GameObject.Find("Disable");
		MVol = GameObject.Find("SliderMVol");
		SFX = GameObject.Find("SliderSFX");
		
		sliderMVol = (UISlider)MVol.GetComponent(typeof(UISlider));
		sliderSFX = (UISlider)SFX.GetComponent(typeof(UISlider));
		
	}
	
	public void Start()
	{
		// grab reference to global settings
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
	}
	
	
	public void OnPress(object isDown){
		if (isDown is bool && (bool)isDown)
		{
			((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			
			sliderMVol.sliderValue = GlobalSettings.MvolumeVal;
			sliderSFX.sliderValue = GlobalSettings.SFXVal;
			
			
			float alpha = 0.0f;
			GameObject btnSettings = null;
			int childCount = 0;
			bool checkBox = false;
			
			
			// The working copies start equal to the live values each time the screen opens.
			GlobalSettings.GrapicQualityTemp = GlobalSettings.GrapicQuality;
			GlobalSettings.TouchSteerTemp = GlobalSettings.TouchSteer;
			
				// turn on each settings child
			for (int i=0; i< globalSettings.SettingsComponents.length ; i++){
				alpha = 1.0f;
				
				btnSettings = (GameObject)globalSettings.SettingsComponents[i];
				
				// Save starts half transparent, as nothing has changed yet; the rest tween to 1.
				if (btnSettings.name == "Save") alpha = .5f;
				
				TweenAlpha.Begin((GameObject)globalSettings.SettingsComponents[i], tweenTime, alpha);
				
				// uiCheckbox keeps the last Graphics or Steer checkbox seen. A Checkmark child on
				// any later component is therefore shown or hidden by that checkbox's state.
				if(btnSettings.name == "Graphics" || btnSettings.name == "Steer") {
					uiCheckbox = (UICheckbox)btnSettings.GetComponent(typeof(UICheckbox));
					checkBox = true;
				}
				else checkBox = false;
				
				childCount = btnSettings.transform.childCount;
				
				if (childCount > 0){
					for (int j=0; j<childCount; j++){
						
						GameObject gobj = btnSettings.transform.GetChild(j).gameObject;
						
						// A Checkmark fades in only when checked. Unchecked ones are not tweened,
						// so they keep whatever alpha they had.
						if(gobj.name != "Checkmark") TweenAlpha.Begin(gobj, tweenTime, 1);
						else if(uiCheckbox.isChecked) TweenAlpha.Begin(gobj, tweenTime, 1);
						
					} // end for j
				}
				
			}
			
			Settings.SetActive(true);
			StartCoroutine("KillScreen");
		}
	}
	
	public System.Collections.IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		
		Disable.SetActive(false);
		transform.parent.gameObject.SetActive(false);
	}
	
	public void Main(){}
}
