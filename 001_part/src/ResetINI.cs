/*
 * Opens the OK_Cancel dialog and registers itself with OKPurchase as resetINI.
 */
using UnityEngine;

[System.Serializable]
public class ResetINI : MonoBehaviour{
	private GameObject OK_Cancel;
	private GlobalSettings globalSettings;
	private OKPurchase okPurchase;

	public void Awake () {
		if(FindObjectOfType(typeof(GlobalSettings)))
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		if(FindObjectOfType(typeof(OKPurchase)))
			okPurchase = (OKPurchase) FindObjectOfType(typeof(OKPurchase));
		OK_Cancel = GameObject.Find("OK_Cancel");
	}

	public void OnPress (bool isDown){
		if(isDown){
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			OK_Cancel.SetActive(true);
			// OKPurchase only checks this reference for non-null, then calls
			// globalSettings.GameReset when the player confirms.
			okPurchase.resetINI = (ResetINI) transform.GetComponent(typeof(ResetINI));
			GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents,0.3f,1);
		}
	}
}
