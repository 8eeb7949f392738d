/*
 * Refreshes the upgrade toggle buttons for the chosen vehicle when pressed. It first has any
 * UpgradeVisual apply the player's upgrades, then sets each toggle's collider, on/off sprite, icon
 * and alpha from GlobalSettings.UpgradeStatus. Toggle i is read from
 * UpgradeStatus[VehicleChoice][i], so the order of UGToggleComponents must match that upgrade
 * list.
 */
using System;
using UnityEngine;

[Serializable]
public class GoToUGToggle : MonoBehaviour
{
	private UpgradeToggle upgradeToggle;
	
	private GlobalSettings globalSettings;
	
	public void Start()
	{
		// grab reference to global settings
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
	}
	
	
	public void OnPress(object isDown){
		if (isDown is bool && (bool)isDown) SetToggle();
	}
	
	public void SetToggle(){
		float alpha = 0.0f;
		string sprite = null;

		// calls visual script in case no Preview has been displayed	
		if (UpgradeVisual.FindObjectOfType(typeof(UpgradeVisual))) {
			UpgradeVisual uv = (UpgradeVisual)UpgradeVisual.FindObjectOfType(typeof(UpgradeVisual));
			uv.SuspensionSetPlayer();
			uv.TyresSetPlayer();
			uv.NitroSetPlayer();
			uv.SuperChargerSetPlayer();
		}
		
		//set toggles
		for (int i=0; i< globalSettings.UGToggleComponents.length; i++){

			// set up references to tag & local object
			GameObject UGToggle = (GameObject)globalSettings.UGToggleComponents[i];
			upgradeToggle = (UpgradeToggle)UGToggle.GetComponent(typeof(UpgradeToggle));
			
			//----- Run checks to manipulate graphics ------			
			string iconState = GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][i][2].ToString();
			
			if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][i][1] == 1){
				UGToggle.collider.enabled = true;
			
				alpha = 1.0f;
				sprite = "on";
				if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][i][2] == 1) alpha = 1.0f;
				else sprite = "off";
			} 
			else{
				iconState = "0"; // display original graphics
				UGToggle.collider.enabled = false;
				alpha = 0.4f;
				sprite = "clear";
			}
	
			int ugCount = UGToggle.transform.childCount;
			
			if (ugCount > 0){
				
				for (int j=0; j<ugCount; j++) {
					GameObject gobj = UGToggle.transform.GetChild(j).gameObject;			
					
					if (gobj.name == "OnOff") {
						// A zero duration applies the alpha at once.
						TweenAlpha.Begin(gobj, 0, alpha);
						((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = sprite;
					}
					
					if (gobj.name == "Icon") {
						((UISprite)gobj.GetComponent(typeof(UISprite))).spriteName = "UG_"+i+"_"+iconState;
						TweenAlpha.Begin(gobj, 0, alpha);
					}
				}
			} // if ugcount > 0
		} // if i set toggle
	}
	
	
	
	public void Main(){}
}
