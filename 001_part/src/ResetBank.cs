/*
 * Opens the OK_Cancel dialog and registers itself with OKPurchase. Once the player confirms,
 * OKPurchase calls BankReset, which lowers points to 1500 and stars to 15 when they are higher,
 * then saves them and updates the labels.
 */
using UnityEngine;

[System.Serializable]
public class ResetBank : MonoBehaviour{
	private GameObject OK_Cancel;
	private UILabel DollarAmount;
	private UILabel ULStars;
	private GlobalSettings globalSettings;
	private OKPurchase okPurchase;
	public void Awake () {
		if(FindObjectOfType(typeof(GlobalSettings)))
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		if(FindObjectOfType(typeof(OKPurchase)))
			okPurchase = (OKPurchase) FindObjectOfType(typeof(OKPurchase));
		OK_Cancel = GameObject.Find("OK_Cancel");
		// GameObject.Find needs active objects named DollarAmount and ULStars to exist when Awake
		// runs.
		DollarAmount = (UILabel) GameObject.Find ("DollarAmount").GetComponent (typeof(UILabel));
		ULStars = (UILabel) GameObject.Find ("ULStars").GetComponent (typeof(UILabel));
	}
	public void Start (){
		ULStars.text = GlobalSettings.PlayerStars.ToString();
	}
	public void OnPress (bool isDown){
		if(isDown){
			((UIButtonSound) transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			OK_Cancel.SetActive(true);
			// Once registered, this component gets its BankReset called by OKPurchase when the
			// player confirms.
			okPurchase.resetBank = (ResetBank) transform.GetComponent(typeof(ResetBank));
			// AlphaZero gets 0.3 and 1 when opening, while OKPurchase passes 0.2 and 0 when
			// closing.
			GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents,0.3f,1);
		}
	}
	public void BankReset(){
		// This only ever lowers the values: 2300 points become 1500 and 900 stay 900, and 20 stars
		// become 15 and 10 stay 10.
		if(GlobalSettings.PlayerPoints >= 1500){
			GlobalFunctions.SetSecureInt("PlayerP", 1500);
			GlobalSettings.PlayerPoints = 1500;
			DollarAmount.text = GlobalSettings.PlayerPoints.ToString();
		}
		if(GlobalSettings.PlayerStars >= 15){
			GlobalFunctions.SetSecureInt("PlayerS", 15);
			GlobalSettings.PlayerStars = 15;
			ULStars.text = GlobalSettings.PlayerStars.ToString();
		}
		
	}
}
