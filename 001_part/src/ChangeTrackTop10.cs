/*
 * Switches the Top 10 view to the track index held in TrackID. Pressing the tab of the track
 * already shown mutes the button sound and changes nothing. Otherwise every tab in
 * Top10TabComponents and its matching label in Top10TabLables is restyled. Then
 * GoToTop10.writeTop10Data is called and GoToTop10.TrackID is updated.
 */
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
		if (UnityEngine.Object.FindObjectOfType(typeof(GoToTop10)))
		{
			goToTop10 = (GoToTop10) UnityEngine.Object.FindObjectOfType(typeof(GoToTop10));
		}
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			if (goToTop10.TrackID == TrackID)
			{
				((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = 0;
			}
			else
			{
				((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
				// Both arrays are walked with one index, so Top10TabLables needs at least as many
				// entries as the tabs. For example, with TrackID 2, index 2 gets the selected
				// sprite and label colour 1/0.62/0. Every other index gets the plain sprite and
				// white.
				for (int i = 0; i < globalSettings.Top10TabComponents.length; i++)
				{
					object tabEntry = globalSettings.Top10TabComponents[i];
					if (!(tabEntry is GameObject))
						tabEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(tabEntry, typeof(GameObject));
					GameObject tab = (GameObject) tabEntry;
					object labelEntry = globalSettings.Top10TabLables[i];
					if (!(labelEntry is GameObject))
						labelEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(labelEntry, typeof(GameObject));
					GameObject tabLabel = (GameObject) labelEntry;
					if (i == TrackID)
					{
						((UISprite) tab.GetComponent(typeof(UISprite))).spriteName = "WhiteBorderTabSel";
						((UILabel) tabLabel.GetComponent(typeof(UILabel))).color = new Color(1, 0.62f, 0, 1);
					}
					else
					{
						((UISprite) tab.GetComponent(typeof(UISprite))).spriteName = "WhiteBorderTab";
						((UILabel) tabLabel.GetComponent(typeof(UILabel))).color = new Color(1, 1, 1, 1);
					}
				}
				goToTop10.writeTop10Data(TrackID);
				// TrackID is stored after the write, so a second press on this tab hits the check
				// at the top and does nothing.
				goToTop10.TrackID = TrackID;
			}
		}
	}

	public virtual void Main()
	{
		
	}
}
