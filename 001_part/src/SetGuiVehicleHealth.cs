/*
 * Each frame, shows the chosen vehicle's health from DamageData on a slider and as a percentage
 * label.
 */
using UnityEngine;

public class SetGuiVehicleHealth : MonoBehaviour
{
	GameObject HealthBar;
	GameObject HealthPercent;
	UISlider uiHealthBar;
	UILabel uiHealthPercent;
	public virtual void Awake()
	{
		HealthBar = GameObject.Find("HealthBar");
		HealthPercent = GameObject.Find("HealthPercent");
		uiHealthBar = HealthBar.GetComponent(typeof(UISlider)) as UISlider;
		uiHealthPercent = HealthPercent.GetComponent(typeof(UILabel)) as UILabel;
	}

	public virtual void Update()
	{
		float health = GlobalSettings.DamageData[GlobalSettings.VehicleChoice] / 100;
		uiHealthBar.sliderValue = health;
		// Negative health is clamped to "0%" in the label only; the slider receives the unclamped
		// value.
		uiHealthPercent.text = Mathf.Max(Mathf.Floor(health * 100), 0).ToString() + "%";
	}

}
