/*
 * Sets GlobalSettings.isGUI on Awake, marking this scene as GUI.
 */
using UnityEngine;

[System.Serializable]
public class IsGui : MonoBehaviour {
    private GlobalSettings GlobalSettings;

 public virtual void Awake()
{
	GlobalSettings.isGUI=true;
}

 public virtual void Main()
{
}
}
