using System;
using UnityEngine;

[Serializable]
public class ChangeTrackTop10 : MonoBehaviour
{
	public int TrackID;

	private GoToTop10 goToTop10;

	private GlobalSettings globalSettings;

	public virtual void Awake()
	{
		if ((bool) UnityEngine.Object.FindObjectOfType(typeof(GoToTop10)))
		{
			goToTop10 = (GoToTop10) UnityEngine.Object.FindObjectOfType(typeof(GoToTop10));
		}
		if ((bool) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			// Pressing the tab that is already selected does nothing and plays at zero volume.
			if (goToTop10.TrackID == TrackID)
			{
				((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = 0;
			}
			else
			{
				((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
				// The tab and label lists are indexed together, so they must have the same length
				// and order; a tab's index is its TrackID.
				for (int i = 0; i < globalSettings.Top10TabComponents.length; i++)
				{
					object c = globalSettings.Top10TabComponents[i];
					if (!(c is GameObject))
						c = Boo.Lang.Runtime.RuntimeServices.Coerce(c, typeof(GameObject));
					GameObject comp = (GameObject) c;
					object l = globalSettings.Top10TabLables[i];
					if (!(l is GameObject))
						l = Boo.Lang.Runtime.RuntimeServices.Coerce(l, typeof(GameObject));
					GameObject lab = (GameObject) l;
					// The selected tab gets the selected sprite and an orange label; every other
					// tab is reset to white.
					if (i == TrackID)
					{
						((UISprite) comp.GetComponent(typeof(UISprite))).spriteName = "WhiteBorderTabSel";
						((UIWidget) ((UILabel) lab.GetComponent(typeof(UILabel)))).color = new Color(1, 0.62f, 0, 1);
					}
					else
					{
						((UISprite) comp.GetComponent(typeof(UISprite))).spriteName = "WhiteBorderTab";
						((UIWidget) ((UILabel) lab.GetComponent(typeof(UILabel)))).color = new Color(1, 1, 1, 1);
					}
				}
				// Data is written before TrackID is updated, so writeTop10Data receives the new id
				// while goToTop10.TrackID still holds the old one.
				goToTop10.writeTop10Data(TrackID);
				goToTop10.TrackID = TrackID;
			}
		}
	}

	public virtual void Main()
	{
		
	}
}
