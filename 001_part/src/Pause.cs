/*
 * Toggles pause for the race and stores the audio and steering settings. OnPress flips
 * GlobalSettings.isPaused, then either freezes time and fades the pause menu in, or restores time,
 * sets the steer-button visibility and calls Save. Save turns the two slider positions into
 * volumes through the SoundEval curve and writes the raw positions to PlayerPrefs. GoToMainMenu
 * also calls Save when quitting. In replay mode, Start deactivates the whole object.
 */
using UnityEngine;

[System.Serializable]
public class Pause : MonoBehaviour
{
    private GlobalFunctions GlobalFunctions;
    private UISprite uiPause;
    private UISlider SliderSFX;
    private UISlider SliderMVol;
    private GameObject PauseSprite;
    private GameObject PauseScreen;
    private GameObject Nitro;
    private GameObject ResetButton;
    private GlobalSettings globalSettings;
    private vehicleHUD VehicleHUD;
    private UICheckbox uiCheckbox;
    private GameObject Left;
    private GameObject Right;

    public virtual void Awake()
    {
        Nitro = GameObject.Find("Nitro");
        PauseSprite = GameObject.Find("PauseButton");
        PauseScreen = GameObject.Find("PauseScreen");
        SliderSFX = (UISlider)GameObject.Find("SliderSFX").GetComponent(typeof(UISlider));
        SliderMVol = (UISlider)GameObject.Find("SliderMVol").GetComponent(typeof(UISlider));
        // The sliders hold raw positions, not volumes. The volumes are derived from them in Save.
        SliderSFX.sliderValue = GlobalSettings.SFXVal;
        SliderMVol.sliderValue = GlobalSettings.MvolumeVal;
        Left = GameObject.Find("SteerLeft");
        Right = GameObject.Find("SteerRight");
    }

    public virtual void Start()
    {
        // In a replay the pause control is switched off, so the other Start lookups are skipped.
        if (GlobalSettings.Replay == true)
            transform.gameObject.SetActive(false);
        else
        {
            if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
                globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
            VehicleHUD = (vehicleHUD)vehicleHUD.FindObjectOfType(typeof(vehicleHUD));

            uiPause = (UISprite)PauseSprite.GetComponent(typeof(UISprite));
            ResetButton = GameObject.Find("Reset_Vehicle");
        }
    }

    public virtual void OnPress(System.Object isDown)
    {
        if (System.Convert.ToBoolean(isDown))
        {
	        int i;
			GameObject pauseComponent;
			int j;
            // Each press flips the state. On pausing, the sliders are reset to the last saved
            // values, so unsaved slider moves from an earlier pause are discarded.
            if (GlobalSettings.isPaused == false)
            {
                GlobalSettings.isPaused = true;
                SliderMVol.sliderValue = GlobalSettings.MvolumeVal;
                SliderSFX.sliderValue = GlobalSettings.SFXVal;
            }
            else
            {
                GlobalSettings.isPaused = false;
            }

            if (GlobalSettings.isPaused)
            {
                PauseScreen.SetActive(true);
                // timeScale 0 stops scaled time, which freezes physics and time-based movement
                // until resume sets it back to 1.
                Time.timeScale = 0;

                uiPause.spriteName = "Play";

                VehicleHUD.InGameFade(0.3f, 0.2f);

                // Each pause component and its children fade to full opacity over 0.3 seconds.
                for (i = 0; i < globalSettings.PauseComponents.length; i++)
                {
					pauseComponent = (GameObject)globalSettings.PauseComponents[i];
					// uiCheckbox is assigned when the loop reaches "Steer", and Checkmark children
					// read it. The order of PauseComponents therefore decides which checkbox state
					// they see.
					if (pauseComponent.name == "Steer")
						uiCheckbox = (UICheckbox)pauseComponent.GetComponent(typeof(UICheckbox));
					
					
					if (pauseComponent.transform.childCount > 0) {
						for (j = 0; j < pauseComponent.transform.childCount; j++) {
						var subComponent = pauseComponent.transform.GetChild(j).gameObject;
						
						// A checkmark fades in only when its checkbox is checked, so an unchecked
						// box stays empty.
						if (subComponent.name != "Checkmark")
							TweenAlpha.Begin(subComponent, 0.3f, 1);
						else
							if (uiCheckbox.isChecked)
								TweenAlpha.Begin(subComponent, 0.3f, 1);
						}
					}
					
                    TweenAlpha.Begin((GameObject)globalSettings.PauseComponents[i], 0.3f, 1);
                }

                // During pause, the reset button's children are dimmed to 0.2 rather than hidden.
                if (ResetButton.activeSelf)
                {
                    for (j = 0; j < ResetButton.transform.childCount; j++)
                        TweenAlpha.Begin(ResetButton.transform.GetChild(j).gameObject, 0.3f, 0.2f);
                }
            }
            else
            {
                Time.timeScale = 1;

                uiPause.spriteName = "Pause";
                // TouchSteer 1 hides the on-screen left and right steer buttons, and any other
                // value shows them.
                if (GlobalSettings.TouchSteer == 1)
                {
                    Left.gameObject.SetActive(false);
                    Right.gameObject.SetActive(false);
                }
                else
                {
                    Left.gameObject.SetActive(true);
                    Right.gameObject.SetActive(true);
                }
                // Settings are saved before the HUD fades back, so the button sound volume set
                // below already uses the new SFX value.
                Save();
				
                VehicleHUD.InGameFade(0.3f, 1);

                GlobalFunctions.AlphaZero(globalSettings.PauseComponents, 0, 0);

                if (ResetButton.activeSelf)
                {
                    for (j = 0; j < ResetButton.transform.childCount; j++)
                        TweenAlpha.Begin(ResetButton.transform.GetChild(j).gameObject, 0.3f, 1);
                }

                PauseScreen.SetActive(false);
            }
            ((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
        }
    }

    public virtual void Save()
    {
        // SoundEval maps a slider position in 0..1 to the volume actually used. SFXVal and
        // MvolumeVal keep the raw positions for the next time the sliders are restored.
        GlobalSettings.Mvolume = globalSettings.SoundEval.Evaluate(SliderMVol.sliderValue);
        GlobalSettings.SFX = globalSettings.SoundEval.Evaluate(SliderSFX.sliderValue);
        GlobalSettings.SFXVal = SliderSFX.sliderValue;
        GlobalSettings.MvolumeVal = SliderMVol.sliderValue;

        // The raw slider positions are stored, not the curve results, so the curve is applied
        // again when they are loaded.
        PlayerPrefs.SetFloat("Mvoleval", SliderMVol.sliderValue);
        PlayerPrefs.SetFloat("SFXeval", SliderSFX.sliderValue);
        PlayerPrefs.SetInt("TouchSteer", GlobalSettings.TouchSteer);
    }
}
