/*
 * Opens the difficulty screen from the current panel. Start copies the static LevelDifficulty into
 * LevelDifficultyTemp. On press-down, each DifficultyComponents entry and its children are tweened
 * toward visible with NGUI's TweenAlpha. DifficultyScreen is then activated, and KillScreen
 * deactivates Disable and this button's parent after tweenTime.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GoToDifficulty : MonoBehaviour
{
	private UICheckbox uiCheckbox;

	public GameObject DifficultyScreen;

	public GameObject mainScreen;

	private GameObject Disable;

	public float tweenTime;

	private GlobalSettings globalSettings;

	public GoToDifficulty()
	{
		tweenTime = 0.5f;
	}

	public virtual void Awake()
	{
		Disable = GameObject.Find("Disable");
	}

	public virtual void Start()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
		GlobalSettings.LevelDifficultyTemp = GlobalSettings.LevelDifficulty;
	}

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
			((UIButtonSound) this.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			Disable.SetActive(true);
			float alpha = 0f;
			int childCount = 0;
			bool hasCheck = false;
			GameObject item = null;
			for (int i = 0; i < globalSettings.DifficultyComponents.length; i++)
			{
				alpha = 1;
				object entry = globalSettings.DifficultyComponents[i];
				if (!(entry is GameObject))
					entry = Boo.Lang.Runtime.RuntimeServices.Coerce(entry, typeof(GameObject));
				item = (GameObject) entry;
				// alpha is reset to 1 on every pass, so only an entry named 'Save' fades to 0.5;
				// every other entry goes to 1.
				if (item.name == "Save")
				{
					alpha = 0.5f;
				}
				object tweenEntry = globalSettings.DifficultyComponents[i];
				if (!(tweenEntry is GameObject))
					tweenEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(tweenEntry, typeof(GameObject));
				TweenAlpha.Begin((GameObject) tweenEntry, tweenTime, alpha);
				// uiCheckbox is only assigned from an entry named 'Checkbox' and stays set for the
				// entries that follow. A 'Checkmark' child of any later entry therefore reads that
				// checkbox's state.
				if (item.name == "Checkbox")
				{
					uiCheckbox = (UICheckbox) item.GetComponent(typeof(UICheckbox));
					hasCheck = true;
				}
				else
				{
					hasCheck = false;
				}
				childCount = item.transform.childCount;
				if (childCount > 0)
				{
					for (int ii = 0; ii < childCount; ii++)
					{
						GameObject child = item.transform.GetChild(ii).gameObject;
						if (child.name != "Checkmark")
						{
							TweenAlpha.Begin(child, tweenTime, 1f);
						}
						else
						{
							// A Checkmark child fades in only while the checkbox is checked;
							// otherwise no tween is started and it keeps its current alpha.
							if (uiCheckbox.isChecked)
							{
								TweenAlpha.Begin(child, tweenTime, 1f);
							}
						}
					}
				}
			}
			// KillScreen waits the same tweenTime used for the fades, 0.5 seconds by default,
			// before switching the old panel off.
			StartCoroutine("KillScreen");
			DifficultyScreen.SetActive(true);
		}
	}

	public virtual IEnumerator KillScreen()
	{
		yield return new WaitForSeconds(tweenTime);
		Disable.SetActive(false);
		this.transform.parent.gameObject.SetActive(false);
	}

	public virtual void Main()
	{
		
	}
}
