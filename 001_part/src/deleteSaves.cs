/*
 * When the button is pressed down, deletes every PlayerPrefs key, which wipes all saved progress
 * and settings.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class deleteSaves : MonoBehaviour
{
	public virtual void OnPress(object isDown)
	{
		if(RuntimeServices.ToBool(isDown))
		{
			PlayerPrefs.DeleteAll();
		}
	}
}
