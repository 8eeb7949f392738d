/*
 * Applies and stores the options screen's settings when pressed. Awake finds the music and SFX
 * sliders by object name and the GlobalSettings instance. On press-down, each slider position is
 * mapped through SoundEval. If quality, touch steering or either volume differs from the live
 * values, the staged quality is made live, the volumes are updated, and the choices are written to
 * PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveSettings : MonoBehaviour
{
	public SaveSettings()
	{
		this.Switch = true;
	}

	public virtual void Awake()
	{
		this.MVol = GameObject.Find("SliderMVol");
		this.SFX = GameObject.Find("SliderSFX");
		this.sliderMVol = (UISlider)this.MVol.GetComponent(typeof(UISlider));
		this.sliderSFX = (UISlider)this.SFX.GetComponent(typeof(UISlider));
		if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			this.globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
		}
	}

	public virtual void OnPress(object isDown)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(isDown))
		{
			// The mapped volume is what is compared and used for playback. The raw slider position
			// is kept separately in SFXVal and MvolumeVal.
			this.mfx = this.globalSettings.SoundEval.Evaluate(this.sliderMVol.sliderValue);
			this.sfx = this.globalSettings.SoundEval.Evaluate(this.sliderSFX.sliderValue);
			if (GlobalSettings.GrapicQuality != GlobalSettings.GrapicQualityTemp || GlobalSettings.TouchSteer != GlobalSettings.TouchSteerTemp || GlobalSettings.Mvolume != this.mfx || GlobalSettings.SFX != this.sfx)
			{
				GlobalSettings.GrapicQuality = GlobalSettings.GrapicQualityTemp;
				GlobalSettings.Mvolume = this.mfx;
				GlobalSettings.SFX = this.sfx;
				GlobalSettings.SFXVal = this.sliderSFX.sliderValue;
				GlobalSettings.MvolumeVal = this.sliderMVol.sliderValue;
				// Only the raw slider positions are written to PlayerPrefs, not the values mapped
				// by SoundEval.
				PlayerPrefs.SetFloat("Mvoleval", this.sliderMVol.sliderValue);
				PlayerPrefs.SetFloat("SFXeval", this.sliderSFX.sliderValue);
				PlayerPrefs.SetInt("GrapicQuality", GlobalSettings.GrapicQuality);
				PlayerPrefs.SetInt("TouchSteer", GlobalSettings.TouchSteer);
				// The second argument makes Unity also apply quality changes that are expensive to
				// switch, such as anti-aliasing.
				QualitySettings.SetQualityLevel(GlobalSettings.GrapicQuality, true);
			}
		}
	}

	public virtual void Main()
	{
	}

	private GlobalSettings globalSettings;

	public GameObject SaveBG;

	public GameObject SaveLB;

	private bool Switch;

	private GameObject MVol;

	private GameObject SFX;

	public float mfx;

	public float sfx;

	private UISlider sliderMVol;

	private UISlider sliderSFX;

	private bool changed;
}
