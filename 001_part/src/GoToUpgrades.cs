/*
 * Builds the upgrades screen for the current vehicle when this button is pressed. OnPress shows
 * Upgrades and the Disable blocker. SetState then walks globalSettings.UpgradesComponents and, for
 * each entry, picks sprites, colours, label text, collider state and target alphas from the repair
 * cost, player points and per-vehicle upgrade status, and starts alpha tweens. KillScreen runs as
 * a coroutine and hides Disable and this button's parent after tweenTime seconds, so the old
 * screen goes only once the fades have run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GoToUpgrades : MonoBehaviour {
    /// <summary>
    /// Found by name in Awake; shown during the transition to block input and hidden again by
    /// KillScreen.
    /// </summary>
    private GameObject Disable;
    public GameObject Upgrades;
    public GameObject SelectVehicle;
    private UISprite uiSprite;
    public GameObject UpgradeBG;
    public GameObject UpgradeLB;
    public float tweenTime;
    /// <summary>
    /// Set in Start. SetState reads UpgradesComponents from it, so a GlobalSettings object must be
    /// in the scene before the first press.
    /// </summary>
    private GlobalSettings globalSettings;

public GoToUpgrades()
{
	this.tweenTime = 0.50f;
}

 public virtual void Awake()
{
	this.Disable = GameObject.Find("Disable");
}

 public virtual void Start()
{
  if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)) != null)
  {this.globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));}
}

 public virtual void OnPress(object  isDown)
{
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
	{
		this.Upgrades.SetActive(true);
		this.Disable.SetActive(true);
		((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
		this.SetState(tweenTime);
		this.StartCoroutine("KillScreen");
	}
}

 /// <summary>
 /// tweenTime arrives as object and is unboxed with UnboxSingle at each tween call; it hides the
 /// field of the same name.
 /// </summary>
 public virtual void SetState(object  tweenTime)
{
	int upgradeIndex;
	bool colliderEnabled;
	string checkmarkSprite;
	UnityEngine.Color checkmarkColor;
	UnityEngine.Color backgroundColor;
	string descriptionText;
	string valueText;
	float alpha;
	float checkmarkAlpha;
	float dimAlpha;
	int upgradeId;
	string iconState;
	UnityEngine.Color lockedColor;
	UnityEngine.Color onColor;
	UnityEngine.Color offColor;

	// upgradeIndex counts only Checkbox entries, so the n-th Checkbox in UpgradesComponents reads
	// row n of UpgradeStatus for the chosen vehicle; Repair and other entries do not advance it.
	upgradeIndex=0;
	colliderEnabled=default(bool);
	checkmarkSprite=default(string);
	checkmarkColor=default(UnityEngine.Color);

	backgroundColor=default(UnityEngine.Color);

	descriptionText=default(string);

	valueText=default(string);

	alpha=default(float);

	checkmarkAlpha=default(float);

	dimAlpha=default(float);

	upgradeId=default(int);

	iconState="0";

	lockedColor=new UnityEngine.Color(0.05f,0.14f,0.25f,1f);
	onColor=new UnityEngine.Color(0f,0.85f,0f,1f);
	offColor=new UnityEngine.Color(0.50f,0.50f,0.50f,1f);

	// The state variables live outside the loop and only checkmarkAlpha and descriptionText are
	// reset per entry. A branch that does not set a value (sprite, colours, valueText for
	// non-Checkbox, non-Repair entries) leaves the previous entry's value in place.
	for (	int i = 0;
		i < this.globalSettings.UpgradesComponents.length;
		i++)
	{
		checkmarkAlpha=1;

		object item=this.globalSettings.UpgradesComponents[i];
		if (!(item is UnityEngine.GameObject)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject entry=((UnityEngine.GameObject)(item));
		int childCount = entry.transform.childCount;

		// The car preview sprite is named vehicle_skin, e.g. VehicleChoice 2 and SkinChoice 1 give
		// "2_1".
		if(entry.name=="CarIcon")
		{
			((UISprite) entry.GetComponent(typeof(UISprite))).spriteName = GlobalSettings.VehicleChoice.ToString()+"_"+GlobalSettings.SkinChoice.ToString();
		}

		descriptionText=null;
		if ((entry.name=="Checkbox"||entry.name=="Repair"))
		{
			if(entry.name=="Repair")
			{
				int repairCost=GlobalFunctions.RepairCost();
				// A cost below 1 means nothing to repair: the entry is dimmed to half alpha,
				// disabled and labelled "Condition 100%".
				if (repairCost < 1)
				{
					alpha=0.5f;
					dimAlpha=0.5f;
					checkmarkAlpha=0.5f;
					colliderEnabled=false;
					valueText=string.Empty;
					descriptionText="Condition 100%";
					backgroundColor=new UnityEngine.Color(0.2f,0.2f,0.2f,1f);
					checkmarkColor=new UnityEngine.Color(0.2f,0.2f,0.2f,1f);
					checkmarkSprite="VehicleHealth";
				}
				else
				{
					descriptionText="Repair Me!";
					if (repairCost <= GlobalSettings.PlayerPoints)
					{
						colliderEnabled=true;
						valueText="$"+repairCost.ToString();
						alpha=1f;
						dimAlpha=1f;
						backgroundColor=new UnityEngine.Color(0.90f,0f,0f,1f);
						checkmarkColor=new UnityEngine.Color(0.90f,0f,0f,1f);
						checkmarkSprite="VehicleHealth";
					}
					else
					{
						colliderEnabled=false;
						alpha=0.5f;
						dimAlpha=0.5f;
						valueText="$"+repairCost.ToString();
						backgroundColor=new UnityEngine.Color(0.5f,0.5f,0.5f,1f);
						checkmarkColor=new UnityEngine.Color(1f,1f,1f,1f);
						checkmarkSprite="Padlock";
					}
				}

			}
			else
			{
				checkmarkColor=new UnityEngine.Color(1f,1f,1f,1f);
				upgradeId=((SelectUpgrade) entry.GetComponent(typeof(SelectUpgrade))).UpgradeID;
				// Element 0 of the status row is the price, shown as "$price" and compared with
				// PlayerPoints; elements 1 and 2 drive the padlock and on/off looks below.
				descriptionText="$"+GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][upgradeIndex][0].ToString();

				// Padlock case: the price is above points and element 1 is zero. E.g. 100 points
				// and price 250 give a disabled, half-alpha entry showing "$250".
				if (GlobalSettings.PlayerPoints < GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][upgradeIndex][0] && GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][upgradeIndex][1] == 0)
				{
					backgroundColor=lockedColor;
					checkmarkColor=new UnityEngine.Color(1f,1f,1f,1f);
					checkmarkSprite="Padlock";
					alpha=0.5f;
					dimAlpha=0.5f;
					colliderEnabled=false;
					valueText=descriptionText;
					iconState="1";
				}
				else
				{
					if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][upgradeIndex][2] == 0)
					{
						checkmarkSprite="off";
						iconState="0";
						backgroundColor=offColor;
						valueText=string.Empty;
						dimAlpha=0.5f;
					}
					else
					{
						checkmarkSprite="on";
						iconState="1";
						backgroundColor=onColor;
						valueText=string.Empty;
						dimAlpha=1f;
					}
					// Element 1 zero while affordable shows ULPadlock and the price but keeps the
					// entry clickable, e.g. 300 points against a 250 price.
					if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][upgradeIndex][1] == 0)
					{
						checkmarkSprite="ULPadlock";
						checkmarkColor=new UnityEngine.Color(1f,1f,1f,1f);
						backgroundColor=lockedColor;
						valueText=descriptionText;
						dimAlpha=1f;
					}
					colliderEnabled=true;
					alpha=1f;
				}
				upgradeIndex++;
			}

		}
		else
		{
			colliderEnabled=true;
			alpha=1f;
		}

		if(entry.collider!=null)
		{
			entry.collider.enabled=colliderEnabled;

		// alpha is reassigned by Description, Checkmark and Icon children and carries over to
		// later children. A Background or Value child takes whatever alpha the last such child
		// set, so child order changes the result.
		for (	int childIndex = 0;
			childIndex < childCount;
			childIndex++)
		{
			UnityEngine.GameObject child=entry.transform.GetChild(childIndex).gameObject;

			if(child.name=="Description")
			{
				if(entry.name=="Repair")
				{
					((UILabel) child.GetComponent(typeof(UILabel))).text = descriptionText;
				}
				alpha=dimAlpha;
			}

			if(child.name=="Checkmark")
			{
				((UISprite) child.GetComponent(typeof(UISprite))).spriteName = checkmarkSprite;
				((UISprite) child.GetComponent(typeof(UISprite))).color = checkmarkColor;
				alpha=checkmarkAlpha;
			}

			if(child.name=="Icon")
			{
				((UISprite) child.GetComponent(typeof(UISprite))).spriteName = "UG_"+upgradeId.ToString()+"_"+iconState;
				alpha=dimAlpha;
			}

			if(child.name=="Background")
			{
				((UISprite) child.GetComponent(typeof(UISprite))).color = backgroundColor;
			}

			if(child.name=="Value")
			{
				((UILabel) child.GetComponent(typeof(UILabel))).text = valueText;
			}

			if(entry.name=="Save")
			{
				alpha=1f;
			}

			TweenAlpha.Begin(child,Boo.Lang.Runtime.RuntimeServices.UnboxSingle(tweenTime),alpha);
		}

		}
		else
		{
			TweenAlpha.Begin(entry,Boo.Lang.Runtime.RuntimeServices.UnboxSingle(tweenTime),alpha);
		}
	}

}

 public virtual IEnumerator KillScreen()
{
	// Waits as long as the fades before hiding Disable and the parent screen.
	yield return new WaitForSeconds(this.tweenTime);

	this.Disable.SetActive(false);
	this.transform.parent.gameObject.SetActive(false);

}

 public virtual void Main()
{
}
}
