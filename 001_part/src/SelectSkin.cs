/*
 * A vehicle skin button. Start writes StarValue into the child label named "ValueS". On
 * press-down, a locked skin opens the OK_Cancel dialog and registers this button with OKPurchase.
 * An unlocked skin becomes the choice and SetState updates the UI. DoPurchase spends stars and
 * unlocks the skin, then runs the same SetState. SetState needs setSelectVehicle, which OnPress
 * fetches from the parent, so a press must come before DoPurchase.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectSkin : MonoBehaviour
{
	public SelectSkin()
	{
		// The default cost in stars, used when the scene does not set StarValue.
		this.StarValue = 5;
	}

	public virtual void Awake()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(OKPurchase)))
		{
			this.okPurchase = (OKPurchase)UnityEngine.Object.FindObjectOfType(typeof(OKPurchase));
		}
		this.OK_Cancel = GameObject.Find("OK_Cancel");
	}

	public virtual void Start()
	{
		this.ULStars = GameObject.Find("ULStars");
		this.uiLStars = (UILabel)this.ULStars.GetComponent(typeof(UILabel));
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			this.globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
		for (int i = 0; i < base.transform.childCount; i++)
		{
			GameObject child = base.transform.GetChild(i).gameObject;
			UILabel priceLabel = null;
			if (child.name == "ValueS")
			{
				priceLabel = (UILabel)child.GetComponent(typeof(UILabel));
				priceLabel.text = this.StarValue.ToString();
			}
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			((UIButtonSound)base.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			this.setSelectVehicle = (SetSelectVehicle)base.transform.parent.GetComponent(typeof(SetSelectVehicle));
			if (GlobalSettings.SkinLocked[this.SkinID] == 1)
			{
				// A locked skin is not selected here. This button is handed to OKPurchase, and the
				// dialog's components are faded in for confirmation.
				this.OK_Cancel.SetActive(true);
				this.okPurchase.selectSkin = (SelectSkin)base.transform.GetComponent(typeof(SelectSkin));
				GlobalFunctions.AlphaZero(this.globalSettings.OkCancelComponents, 0.3f, 1);
			}
			else
			{
				GlobalSettings.SkinChoice = this.SkinID;
				this.SetState();
			}
		}
	}

	/// <summary>
	/// Saves the choice and marks this button as the selected one. Its Icon and Label fade to 0.4
	/// alpha and its other children to 0, and its collider is turned off. The previously selected
	/// button (SkinLastButton) gets Icon and Label back to alpha 1 and its collider turned on.
	/// </summary>
	public virtual void SetState()
	{
		GlobalFunctions.SetSecureInt("SkinChoice", this.SkinID);
		PlayerPrefs.Save();
		int i = 0;
		while (i < base.transform.childCount)
		{
			// The same index i is used for the previous button's children, so both buttons need at
			// least this many children with matching names.
			GameObject child = base.transform.GetChild(i).gameObject;
			float alpha = default(float);
			if (child.name == "Icon" || child.name == "Label")
			{
				alpha = 0.4f;
			}
			else
			{
				alpha = 0;
			}
			TweenAlpha.Begin(child, 0.5f, alpha);
			this.setSelectVehicle.SkinLastButton.gameObject.collider.enabled = true;
			child = this.setSelectVehicle.SkinLastButton.GetChild(i).gameObject;
			if (child.name == "Icon" || child.name == "Label")
			{
				alpha = 1f;
			}
			else
			{
				alpha = 0;
			}
			TweenAlpha.Begin(child, 0.5f, alpha);
			base.transform.gameObject.collider.enabled = false;
			i++;
		}
		// This button is recorded as the previous one, so the next selection can restore it.
		this.setSelectVehicle.SkinLastButton = base.transform;
		i = 0;
		// Index i in SkinComponents is treated as the skin ID in SkinLocked. A skin still locked
		// and costing more than PlayerStars gets a padlock on its third child and loses its
		// collider. For example, StarValue 5 with 3 stars is padlocked, while 5 with 5 stars is
		// not.
		while (i < this.globalSettings.SkinComponents.length)
		{
			object obj = this.globalSettings.SkinComponents[i];
			if (!(obj is GameObject))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
			}
			GameObject gameObject2 = (GameObject)obj;
			if (((SelectSkin)gameObject2.GetComponent(typeof(SelectSkin))).StarValue > GlobalSettings.PlayerStars && GlobalSettings.SkinLocked[i] == 1)
			{
				((UISprite)gameObject2.transform.GetChild(2).gameObject.GetComponent(typeof(UISprite))).spriteName = "Padlock";
				gameObject2.collider.enabled = false;
			}
			i++;
		}
		i = 0;
		// Each vehicle's icon sprite is renamed to "vehicleIndex_skinChoice", for example "2_3"
		// for vehicle 2 with skin 3. The same padlock rule is applied using
		// SelectVehicle.StarValue and VehicleLocked.
		while (i < this.globalSettings.VehicleComponents.length)
		{
			object obj2 = this.globalSettings.VehicleComponents[i];
			if (!(obj2 is GameObject))
			{
				obj2 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(GameObject));
			}
			GameObject gameObject3 = (GameObject)obj2;
			((UISprite)gameObject3.transform.GetChild(0).gameObject.GetComponent(typeof(UISprite))).spriteName = i.ToString() + "_" + GlobalSettings.SkinChoice.ToString();
			if (((SelectVehicle)gameObject3.GetComponent(typeof(SelectVehicle))).StarValue > GlobalSettings.PlayerStars && GlobalSettings.VehicleLocked[i] == 1)
			{
				((UISprite)gameObject3.transform.GetChild(2).gameObject.GetComponent(typeof(UISprite))).spriteName = "Padlock";
				gameObject3.collider.enabled = false;
			}
			i++;
		}
	}

	/// <summary>
	/// Spends StarValue from PlayerStars, for example 12 − 5 = 7, and shows the new total on the
	/// stars label. It then unlocks and saves the skin, checks whether everything is now unlocked,
	/// and updates the UI through SetState.
	/// </summary>
	public virtual void DoPurchase()
	{
		GlobalSettings.SkinChoice = this.SkinID;
		GlobalSettings.PlayerStars -= this.StarValue;
		GlobalFunctions.SetSecureInt("PlayerS", GlobalSettings.PlayerStars);
		this.uiLStars.text = GlobalSettings.PlayerStars.ToString();
		GlobalSettings.SkinLocked[this.SkinID] = 0;
		GlobalSettings.newSkin = true;
		GlobalFunctions.SaveArray("SLock", GlobalSettings.SkinLocked, true);
		this.globalSettings.CheckAllUnlock();
		this.SetState();
		// Sends a form post to a stats endpoint with the install ID and skin ID in the query. The
		// returned WWW is never waited on or read.
		string statsUrl = "http://www.game-stats.example/php/rocky4x4Stats.php?ID=" + GlobalSettings.InstallID + "&skin=" + this.SkinID.ToString();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("pass", "YOUR_STATS_PASSWORD");
		WWW www = new WWW(statsUrl, wwwform);
	}

	public virtual void Main()
	{
	}

	public SetSelectVehicle setSelectVehicle;

	public int StarValue;

	private OKPurchase okPurchase;

	public int SkinID;

	private GameObject ULStars;

	private GameObject OK_Cancel;

	private UILabel uiLStars;

	private GlobalSettings globalSettings;
}
