using UnityEngine;

public class SelectVehicle : MonoBehaviour
{
	GlobalSettings globalSettings;
	GoToUGToggle goToUGToggle;
	[HideInInspector]
	public SetSelectVehicle setSelectVehicle;
	[HideInInspector]
	public SelectSkin selectSkin;
	OKPurchase okPurchase;
	GameObject OK_Cancel;
	UISprite uiSprite;
	UILabel uiLabel;
	int LockCheck = 0;
	GameObject ULStars;
	UILabel uiLStars;
	
	public int vehicleID;
	public int StarValue;

	public virtual void Awake()
	{
		if (FindObjectOfType(typeof(OKPurchase))) 
			okPurchase = FindObjectOfType(typeof(OKPurchase)) as OKPurchase;
		if (FindObjectOfType(typeof(GoToUGToggle))) 
			goToUGToggle = FindObjectOfType(typeof(GoToUGToggle)) as GoToUGToggle;
		OK_Cancel = GameObject.Find("OK_Cancel");
	}

	public virtual void Start()
	{
		if (FindObjectOfType(typeof(GlobalSettings))) 
			globalSettings = FindObjectOfType(typeof(GlobalSettings)) as GlobalSettings;
		
		//  Find the lable gameobject that dispalys the cost of the item
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject go = transform.GetChild(i).gameObject;
			if (go.name == "ValueV")
			{
				uiLabel = go.GetComponent(typeof(UILabel)) as UILabel;
				uiLabel.text = StarValue.ToString();
			}
		}
		ULStars = GameObject.Find("ULStars");
		uiLStars = ULStars.GetComponent(typeof(UILabel)) as UILabel;
		
		// LockCheck caches the lock state at start (1 = locked) so Update can tell when the
		// vehicle later becomes unlocked.
		LockCheck = GlobalSettings.VehicleLocked[vehicleID];
	}

	public virtual void Update()
	{
		//  Because you obviously can't talk to another button
		//  This is a simple way to resfresh the stars display
		//  when Player accumulates enough starts to 'unlock'
		//  a vehicle
	   if (GlobalSettings.VehicleLocked[vehicleID] == 0 && LockCheck == 1)
	   {
			GameObject go;
			for (int i = 0; i < transform.childCount; i++)
			{
				go = transform.GetChild(i).gameObject;
				// Fades out the star icon and the cost label, since an unlocked vehicle has no
				// price left to show.
				if (go.name == "StarsV" || go.name == "ValueV")
					TweenAlpha.Begin(go, 0.3f, 0);
			}
			LockCheck = 0;
		}
	}

	public virtual void OnPress(object isDown)
	{
		//  Set all the buttons labels and icons and change them when needed
		//  then set the new vehicle and check for locked status
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			(transform.GetComponent(typeof(UIButtonSound)) as UIButtonSound).volume = GlobalSettings.SFX;
			// The parent's SetSelectVehicle is fetched on each press; SetState and DoPurchase use
			// it, so DoPurchase relies on a press having happened first.
			setSelectVehicle = (transform.parent).GetComponent(typeof(SetSelectVehicle)) as SetSelectVehicle;
			
			if (GlobalSettings.VehicleLocked[vehicleID] == 1)
			{
				//  Show a message asking if users wants to buy the item
				OK_Cancel.SetActive(true);
				// OKPurchase is handed this button so that confirming the dialog acts on the
				// vehicle that was pressed.
				okPurchase.selectVehicle = transform.GetComponent(typeof(SelectVehicle)) as SelectVehicle;
				GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents, 0.3f, 1);
			}
			else
			{
				//  get the vehicle, load it into the Temp variable
				//  and set the UIslider to the default for that vechile
				GlobalSettings.VehicleChoice = vehicleID;
				// The slider and the temporary sensitivity both take the stored per-vehicle
				// default, so they start out equal.
				setSelectVehicle.uiSlider.sliderValue = GlobalSettings.SteeringSensitivityTemp = GlobalSettings.SteeringSensitivity[GlobalSettings.VehicleChoice];
				SetState();
			}
		}
	}

	public virtual void SetState() 
	{
		// The choice is written to prefs and saved right away, so the selection is kept even if
		// the app stops before the next save.
		GlobalFunctions.SetSecureInt("VehicleChoice", vehicleID);
		PlayerPrefs.Save();
		
		//  Setting 'This' tp the dominate colour indicates that it is the vehicle
		//  that Player has slected.  Set the tranny of the rest of the child
		//  components to reflect that
		for (int i = 0; i < transform.childCount; i++) 
		{
			GameObject go = transform.GetChild(i).gameObject;
			float alpha = 0;
			if (go.name == "Icon" || go.name == "Label") alpha = 0.4f; else alpha = 0;
			TweenAlpha.Begin(go, 0.5f, alpha);
			
			// The previous button becomes clickable again and this one is disabled, so the current
			// choice can't be pressed twice.
			setSelectVehicle.LastButton.gameObject.collider.enabled = true;
			
			go = setSelectVehicle.LastButton.GetChild(i).gameObject;
			if (go.name == "Icon" || go.name == "Label") alpha = 1; else alpha = 0;
			TweenAlpha.Begin(go, 0.5f, alpha);
			
			transform.gameObject.collider.enabled = false;
		}
		
		// Must come after the loop, because the loop still needs the old LastButton.
		setSelectVehicle.LastButton = transform;
				
		//  Set the padlock if the player doesn't have enough stars to unlock

		for (int i = 0; i < globalSettings.VehicleComponents.length; i++)
		{
			GameObject go = globalSettings.VehicleComponents[i] as GameObject;
			// Index i of VehicleComponents is used as the vehicle ID for VehicleLocked, so that
			// array must be ordered by vehicle ID.
			if ((go.GetComponent(typeof(SelectVehicle)) as SelectVehicle).StarValue > GlobalSettings.PlayerStars &&
				GlobalSettings.VehicleLocked[i] == 1)
			{
				(go.transform.GetChild(2).gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "Padlock";
				go.collider.enabled = false;
			}	
		}
		
		// Skin sprite names follow "<vehicle>_<skin>", e.g. vehicle 2, skin 1 gives "2_1".
		for (int i = 0; i < globalSettings.SkinComponents.length; i++)
		{
			GameObject go = globalSettings.SkinComponents[i] as GameObject;
			(go.transform.GetChild(0).gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = GlobalSettings.VehicleChoice.ToString() + "_" + i.ToString();
			selectSkin = go.GetComponent(typeof(SelectSkin)) as SelectSkin;
			if ((go.GetComponent(typeof(SelectSkin)) as SelectSkin).StarValue > GlobalSettings.PlayerStars &&
				GlobalSettings.SkinLocked[i] == 1)
			{
				(go.transform.GetChild(2).gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "Padlock";
				go.collider.enabled = false;
			}	
		}
	}

	//  This is the purchase event
	//  post player ID and the vehicle to the stat tracker
	public virtual void DoPurchase()
	{
		GlobalSettings.VehicleChoice = vehicleID;
		setSelectVehicle.uiSlider.sliderValue = GlobalSettings.SteeringSensitivityTemp = GlobalSettings.SteeringSensitivity[GlobalSettings.VehicleChoice];
		// Stars are subtracted with no check here; the padlock logic in SetState disables buttons
		// the player cannot afford.
		GlobalSettings.PlayerStars = GlobalSettings.PlayerStars - StarValue;
		GlobalFunctions.SetSecureInt("PlayerS", GlobalSettings.PlayerStars);
		uiLStars.text = GlobalSettings.PlayerStars.ToString();
		
		GlobalSettings.newVechicle = true;	//  Activates the UpGrades toggle notification
		
		// Unlock in memory before saving, so the saved lock array includes this purchase.
		GlobalSettings.VehicleLocked[vehicleID] = 0;
		
		//  Save Locks to Registry
		GlobalFunctions.SaveArray("VLock", GlobalSettings.VehicleLocked as System.Array, true);
		
		//  This unlocks any vehicles on the player star values
		globalSettings.CheckAllUnlock();
		
		// SetState runs after CheckAllUnlock so the padlocks reflect the new star total.
		SetState();
		
		goToUGToggle.SetToggle();
		
		// ping the stat tracker
		string link2Stats = "http://stats.example/php/rocky4x4Stats.php?ID=" + GlobalSettings.InstallID + "&vehicle=" + vehicleID;
		var form = new WWWForm();
		form.AddField("pass", "YOUR_STATS_PASSWORD");
		WWW www = new WWW(link2Stats, form);
	}
}
