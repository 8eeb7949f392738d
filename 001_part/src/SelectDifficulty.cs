/*
 * On press-down, sets this button's click volume to the current SFX level. It then stages this
 * button's difficulty in LevelDifficultyTemp rather than applying it directly.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectDifficulty : MonoBehaviour
{
	public virtual void OnPress(object isDown)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			((UIButtonSound)base.transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
			GlobalSettings.LevelDifficultyTemp = this.difficulty;
		}
	}

	public virtual void Main()
	{
	}

	private GlobalSettings GlobalSettings;

	[HideInInspector]
	public int difficulty;
}
