/*
 * Opens the vehicle and skin selection screen when this button is pressed. OnPress shows the
 * SelectVehicle screen and Disable blocker, clears the new-vehicle and new-skin flags, shows the
 * star count and loads the chosen vehicle's steering sensitivity. It then makes two passes, over
 * globalSettings.VehicleComponents and SkinComponents, setting each button's sprite, collider and
 * alphas from star costs and lock tables. KillScreen hides this button's parent and Disable after
 * tweenTime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GoToVehicle : MonoBehaviour {
    private SelectVehicle selectVehicle;
    private SelectSkin selectSkin;
    private UpgradeToggle upgradeToggle;
    private SetSelectVehicle setSelectVehicle;
    private GameObject ULStars;
    private UILabel uiLStars;
    private GameObject Disable;
    private GameObject SelectVehicleScreen;
    public float tweenTime;
    private bool pressed;
    private GlobalSettings globalSettings;
    private CancelSelectVehcile cancelSelectVehicle;

public GoToVehicle()
{
	this.tweenTime = 0.50f;
}

 public virtual void Awake()
{
	// Disable, ULStars and SelectVehicle are found by name, so each must exist when this component
	// wakes; ULStars is read straight away.
	this.Disable = GameObject.Find("Disable");
	this.ULStars = GameObject.Find("ULStars");
	this.uiLStars = (UILabel) this.ULStars.GetComponent(typeof(UILabel));
	this.SelectVehicleScreen = GameObject.Find("SelectVehicle");
}

 public virtual void Start()
{
  if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)) != null)
  {this.globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));}
	// Runs in Start, after Awake has set SelectVehicleScreen. Its SetSelectVehicle later receives
	// LastButton, SkinLastButton and the slider value.
	this.setSelectVehicle = (SetSelectVehicle) this.SelectVehicleScreen.GetComponent(typeof(SetSelectVehicle));
}

 public virtual void OnPress(object  isDown)
{
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
	{
		((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
		this.SelectVehicleScreen.SetActive(true);
		this.Disable.SetActive(true);

		GlobalSettings.newVechicle = false;
		GlobalSettings.newSkin = false;


		this.uiLStars.text = GlobalSettings.PlayerStars.ToString();

		// The stored sensitivity is copied into both the temporary value and the slider, so edits
		// start from the saved setting.
		GlobalSettings.SteeringSensitivityTemp = setSelectVehicle.uiSlider.sliderValue = GlobalSettings.SteeringSensitivity[GlobalSettings.VehicleChoice];

		// Coming from the race selection screen, its components are faded out over tweenTime.
		if (this.transform.parent.name == "SelectRace")
		{
			GlobalFunctions.AlphaZero(this.globalSettings.SelectRaceComponents, this.tweenTime,0);
		}



		int index=0;
		UnityEngine.GameObject button;
		float alpha;
		float lockAlpha;
		bool isLocked;
		bool canAfford;
		int childCount;
		int childIndex;
		UnityEngine.GameObject child;

		while(index < this.globalSettings.VehicleComponents.length)
		{

			object vehicleEntry=this.globalSettings.VehicleComponents[index];
			if (!(vehicleEntry is UnityEngine.GameObject)) vehicleEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(vehicleEntry, typeof(UnityEngine.GameObject));
			button=((UnityEngine.GameObject)(vehicleEntry));
			alpha=default(float);
			lockAlpha=0;
			isLocked=true;
			canAfford=false;

			selectVehicle=(SelectVehicle)(button.GetComponent("SelectVehicle"));

			// canAfford and isLocked are recomputed for each button. E.g. 12 stars against
			// StarValue 15 with VehicleLocked 1 gives locked and unaffordable.
			if(selectVehicle.StarValue <= GlobalSettings.PlayerStars)
			{
				canAfford=true;
			}

			if(!(GlobalSettings.VehicleLocked[selectVehicle.vehicleID]>=1))
			{
				isLocked=false;
			}

			((UISprite) button.transform.GetChild(0).gameObject.GetComponent(typeof(UISprite))).spriteName = index.ToString()+"_"+GlobalSettings.SkinChoice.ToString();

			// The icon sprite above is named by list position, not vehicleID (index 2 with skin 1
			// gives "2_1"), so list order must match the sprite names. The current vehicle is
			// dimmed to 0.4, disabled and kept as LastButton.
			if(selectVehicle.vehicleID==GlobalSettings.VehicleChoice)
			{
				alpha=0.4f;
				setSelectVehicle.LastButton=button.transform;
				button.collider.enabled=false;
			}
			else
			{
				alpha=1f;

				// Other vehicles stay clickable unless they are both locked and unaffordable.
				if(canAfford==false && isLocked!=false)
				{
					button.collider.enabled=false;
				}
				else
				{
					button.collider.enabled=true;
				}
			}

			object tweenEntry=this.globalSettings.VehicleComponents[index];
			if (!(tweenEntry is UnityEngine.GameObject)) tweenEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(tweenEntry, typeof(UnityEngine.GameObject));
			// A duration of 0 applies the alpha at once.
			TweenAlpha.Begin(((UnityEngine.GameObject)(tweenEntry)),0.00f,alpha);

			childCount=button.transform.childCount;

			if(childCount >0)
			{
				childIndex=0;
				while(childIndex < childCount)
				{
					child=button.transform.GetChild(childIndex).gameObject;

					// Icon and Label follow the button alpha. Every other child is treated as a
					// lock overlay, shown at 1 when locked and 0 when unlocked.
					if(child.name=="Icon" || child.name=="Label")
					{
						TweenAlpha.Begin(child,0.00f,alpha);
					}
					else
					{
						// An affordable locked vehicle switches its LockedV overlay to ULPadlock,
						// e.g. 12 stars, StarValue 10 and VehicleLocked 1.
						if(child.name=="LockedV")
						{
							if(canAfford){((UISprite) ((Component) child.GetComponent(typeof(UISprite)))).spriteName= "ULPadlock";}
						}

						if(isLocked)
						{
							lockAlpha=1f;
						}

						TweenAlpha.Begin(child,0.00f,lockAlpha);
					}
					childIndex++;
				}
			}
			else
			{
				object fallbackEntry=this.globalSettings.VehicleComponents[index];
				if (!(fallbackEntry is UnityEngine.GameObject)) fallbackEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(fallbackEntry, typeof(UnityEngine.GameObject));
				TweenAlpha.Begin(((UnityEngine.GameObject)(fallbackEntry)),0.00f,alpha);

			}
			index++;
		}

		index=0;

		while(index < this.globalSettings.SkinComponents.length)
		{
			lockAlpha=0;
			isLocked=true;
			canAfford=false;
			object skinEntry=this.globalSettings.SkinComponents[index];
			if (!(skinEntry is UnityEngine.GameObject)) skinEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(skinEntry, typeof(UnityEngine.GameObject));
			button=((UnityEngine.GameObject)(skinEntry));
			// Skin icon sprites use VehicleChoice_index, e.g. vehicle 2 and index 0 give "2_0".
			selectSkin=(SelectSkin)(button.GetComponent("SelectSkin"));


			((UISprite) button.transform.GetChild(0).gameObject.GetComponent(typeof(UISprite))).spriteName = GlobalSettings.VehicleChoice.ToString()+"_"+index.ToString();

			if(selectSkin.StarValue <= GlobalSettings.PlayerStars)
			{
				canAfford=true;
			}

			if(!(GlobalSettings.SkinLocked[selectSkin.SkinID]>=1))
			{
				isLocked=false;
			}

			if(selectSkin.SkinID==GlobalSettings.SkinChoice)
			{
				alpha=0.4f;
				setSelectVehicle.SkinLastButton=button.transform;
				button.collider.enabled=false;
			}
			else
			{
				// Unaffordable skins are disabled, then any unlocked skin is enabled again. An
				// affordable but locked skin keeps the collider state it already had.
				if(!canAfford)
				{
					button.collider.enabled=false;
				}

				if (!isLocked) {
					button.collider.enabled=true;
				}

				alpha=1f;
			}

			// Skins get no button-level tween; only their children fade.
			childCount=button.transform.childCount;

			if(childCount >0)
			{
				childIndex=0;
				while(childIndex < childCount)
				{
					child=button.transform.GetChild(childIndex).gameObject;

					if(child.name=="Icon" || child.name=="Label")
					{
						TweenAlpha.Begin(child,0.00f,alpha);
					}
					else
					{
						if(child.name=="LockedS")
						{
							if(canAfford){((UISprite) ((Component) child.GetComponent(typeof(UISprite)))).spriteName= "ULPadlock";}
						}

						if(isLocked)
						{
							lockAlpha=1f;
						}

						TweenAlpha.Begin(child,0.00f,lockAlpha);
					}
					childIndex++;
				}

			}
			index++;
		}
		this.StartCoroutine("KillScreen");
	}
}

 public virtual IEnumerator KillScreen()
{
	yield return new WaitForSeconds(this.tweenTime);
	// Hides the parent screen before releasing the Disable blocker.
	this.transform.parent.gameObject.SetActive(false);
	this.Disable.SetActive(false);

}

 public virtual void Main()
{
}
}
