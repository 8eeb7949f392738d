/*
 * Runs the confirmed action behind a shared OK_Cancel dialog. Components that open the dialog
 * store themselves in this component's public fields. On release it calls the action for each
 * field that is set, then clears every field. It then calls AlphaZero on the dialog components and
 * deactivates the dialog after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OKPurchase : MonoBehaviour{
	private GlobalSettings globalSettings;
	private GameObject OK_Cancel;
	private OKPurchase okPurchase;
	[HideInInspector]
	public SelectSkin selectSkin;
	[HideInInspector]
	public SelectVehicle selectVehicle;
	[HideInInspector]
	public SelectUpgrade selectUpgrade;
	[HideInInspector]
	public ResetINI resetINI;
	[HideInInspector]
	public ResetBank resetBank;

	public void Awake () {
		if(FindObjectOfType(typeof(GlobalSettings)))
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		OK_Cancel = GameObject.Find("OK_Cancel");
	}

	public void OnPress (bool isDown){
		// The click volume is read from GlobalSettings.SFX again on both press and release, so a
		// volume change made in between still applies.
		if(isDown)
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;

		if(!isDown){
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			if(selectSkin != null)
				selectSkin.DoPurchase();
			if(selectVehicle != null)
				selectVehicle.DoPurchase();
			// The upgrade's id picks the action: "Checkbox" buys and "Repair" repairs, and any
			// other id does nothing.
			if(selectUpgrade){
				if(selectUpgrade.id == "Checkbox")
					selectUpgrade.DoPurchase();
				else
				if(selectUpgrade.id == "Repair")
					selectUpgrade.DoRepair();
			}
			// resetINI is only tested for non-null here, and the reset itself goes through
			// globalSettings.
			if(resetINI)
				globalSettings.GameReset();
			if(resetBank)
				resetBank.BankReset();

			// Every field is cleared, so the next confirmation runs only what is registered after
			// the dialog opens again.
			selectSkin = null;
			selectVehicle = null;
			selectUpgrade = null;
			resetINI = null;
			resetBank = null;
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents,0.2f,0);
			// KillScreen waits the same 0.2 seconds passed to AlphaZero before it deactivates the
			// dialog.
			StartCoroutine("KillScreen");
		}
	}

	public IEnumerator KillScreen(){
		yield return new WaitForSeconds (0.2f);
		OK_Cancel.SetActive(false);
	}
}
