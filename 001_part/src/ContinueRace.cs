/*
 * On press-down, clears the static isGUI flag and loads the level given by
 * GlobalSettings.RaceProgress.
 */
using System;
using UnityEngine;

[Serializable]
public class ContinueRace : MonoBehaviour
{
	private GlobalSettings GlobalSettings;
    public GameObject MainGUI;

	public virtual void OnPress(object isDown)
	{
		if (Convert.ToBoolean(isDown))
		{
            global::GlobalSettings.isGUI = false;
            Application.LoadLevel(global::GlobalSettings.RaceProgress);
        }
	}


    public virtual void Main()
    {
		
	}
}
