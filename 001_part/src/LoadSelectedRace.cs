/*
 * Keeps the race start button disabled until a race is picked, then fades in its save background
 * and label once. A press commits RaceChoiceTemp and loads that level.
 */
using UnityEngine;

[System.Serializable]
public class LoadSelectedRace : MonoBehaviour {
    private GlobalSettings GlobalSettings;
    public GameObject SaveBG;
    public GameObject SaveLB;
    private bool Switch;

 public virtual void Start()
{
	this.gameObject.collider.enabled = false;
}

 public virtual void Update()
{
	if ((global::GlobalSettings.RaceChoiceTemp > -1) && !(Switch)) {
		this.gameObject.collider.enabled = true;
		TweenAlpha.Begin(SaveBG, 0.30f, 1f);
		TweenAlpha.Begin(SaveLB, 0.30f, 1f);
		// Switch stops the fade-in from restarting every frame.
		Switch = true;
	}
}

 public virtual void OnPress(object  isDown)
{
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown)) {
		global::GlobalSettings.RaceChoice = global::GlobalSettings.RaceChoiceTemp;
		Application.LoadLevel(global::GlobalSettings.RaceChoice);
	}
}

 public virtual void Main()
{
}
}
