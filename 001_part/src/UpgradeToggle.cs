/*
 * On press, flips the on/off flag (index 2) of one upgrade of the selected vehicle in
 * GlobalSettings.UpgradeStatus, saves it to PlayerPrefs and updates the button's sprites and sound
 * pitch. It then asks the scene's UpgradeVisual to reapply the matching upgrade: IDs 0, 2, 3 and 4
 * call a setter, and ID 1 calls nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UpgradeToggle : MonoBehaviour
{
	public int UpgradeID;
	
	
	private GlobalSettings globalSettings;
	
	private GameObject Icon;
	private GameObject OnOff;
	
	public virtual void Start()
	{
		if(FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		}
		
		// The children Icon and OnOff must exist, otherwise Find returns null and .gameObject
		// throws.
		Icon = transform.Find("Icon").gameObject;
		OnOff = transform.Find("OnOff").gameObject;
	}
	
	public virtual void OnPress(object isDown)
	{
		string toggle;
		
		UpgradeVisual upgradeVisual = null;
		
		if(RuntimeServices.ToBool(isDown))
		{
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
		
			// A flag of 0 becomes 1; any other value becomes 0.
			if(GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] == 0)
			{
				GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] = 1;
				toggle = "on";
				((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).pitch = 1;
			}
			else
			{
				GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] = 0;
				toggle = "off";
				((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).pitch = 0.7f;
			}
			
			// UpgradePrefs writes the new status first, then Save flushes PlayerPrefs to disk.
			globalSettings.UpgradePrefs("upgrades", false);
			
			// The icon name is built from the ID and the new flag: turning UpgradeID 3 on gives
			// "UG_3_1".
			PlayerPrefs.Save();
						
			((UISprite) Icon.GetComponent(typeof(UISprite))).spriteName = "UG_" + UpgradeID.ToString() + "_" + GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2].ToString();
			((UISprite) OnOff.GetComponent(typeof(UISprite))).spriteName = toggle;
			
			// If no UpgradeVisual exists, upgradeVisual stays null and the calls for IDs 0, 2, 3
			// and 4 throw.
			if(FindObjectOfType(typeof(UpgradeVisual)))
			{
				upgradeVisual = (UpgradeVisual) FindObjectOfType(typeof(UpgradeVisual));
			}
			
			if(UpgradeID == 0)
			{
				upgradeVisual.SuspensionSetPlayer();
			}
			
			if(UpgradeID == 1)
			{
			}
			
			if(UpgradeID == 2)
			{
				upgradeVisual.TyresSetPlayer();
			}
			
			if(UpgradeID == 3)
			{
				upgradeVisual.NitroSetPlayer();
			}
			
			if(UpgradeID == 4)
			{
				upgradeVisual.SuperChargerSetPlayer();
			}
		}
	}
}
