/*
 * Runs the in-race "quit to menu" button: it blocks further play behind a splash screen and loads
 * the "GUI" scene after a one-second delay. Awake finds the shared scene objects and sets the
 * button and splash texts for race or challenge mode. OnPress shows an interstitial ad, saves the
 * audio settings through Pause.Save, and raises the global flags the menu scene reads. It then
 * starts either loadGUI or SaveReplay, which saves the current replay before loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GoToMainMenu : MonoBehaviour
{
    private GlobalSettings globalSettings;
    private ManageReplay manageReplay;
    private RaceManager raceManager;
    private GoogleMobileAdsScript googleMobileAdsScript;
    UILabel BackTo;
    Pause pause;
    GameObject BackToMenus;
    GameObject SplashScreen;
    GameObject PauseObj;
    string SplashTxtType;
    UILabel SplashTxt;
    GameObject SplashStatus;

    public virtual void Awake()
    {
        // Each lookup leaves its field null when no such object exists in the scene.
        if (ManageReplay.FindObjectOfType(typeof(ManageReplay)))
            manageReplay = (ManageReplay)ManageReplay.FindObjectOfType(typeof(ManageReplay));
        if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
            globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
        if (RaceManager.FindObjectOfType(typeof(RaceManager)))
            raceManager = (RaceManager)RaceManager.FindObjectOfType(typeof(RaceManager));
        if (GoogleMobileAdsScript.FindObjectOfType(typeof(GoogleMobileAdsScript)))
            googleMobileAdsScript = (GoogleMobileAdsScript)GoogleMobileAdsScript.FindObjectOfType(typeof(GoogleMobileAdsScript));

        PauseObj = GameObject.Find("Pause");
        pause = (Pause)PauseObj.GetComponent(typeof(Pause));

        BackToMenus = transform.Find("BackToMenus").gameObject;
        BackTo = (UILabel)BackToMenus.GetComponent(typeof(UILabel));

        SplashScreen = GameObject.Find("SplashScreen").gameObject;
        SplashStatus = GameObject.Find("SplashStatus").gameObject;
        SplashTxt = (UILabel)SplashStatus.GetComponent(typeof(UILabel));

        // LevelInfo.isRace picks the wording. The splash text is kept in SplashTxtType so OnPress
        // can reuse it or prefix it.
        if (LevelInfo.isRace)
        {
            BackTo.text = "Quit to Race Menu";
            SplashTxtType = "Loading Race Menu...";
        }
        else
        {
            BackTo.text = "Quit to Challenge Menu";
            SplashTxtType = "Loading Challenge Menu....";
        }
    }
    public virtual void OnPress(System.Object isDown)
    {
        if (System.Convert.ToBoolean(isDown))
        {
            // A press with more than one finger down is ignored, so multi-touch does not quit the
            // race.
            if (UICamera.touchCount > 1) return;

            googleMobileAdsScript.ShowInterstitial();

            pause.Save();

            ((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
            raceManager.timmer = 0;
            SplashScreen.SetActive(true);

            // A paused game has timeScale 0, and WaitForSeconds counts scaled time, so the
            // one-second wait would never end unless time is restarted first.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
                SplashTxt.text = SplashTxtType;
                // Both coroutines are started by name, so renaming loadGUI or SaveReplay stops
                // StartCoroutine from finding them.
                StartCoroutine("loadGUI");
            }
            else if (GlobalSettings.PlayerDead)
            {
                // A dead player leaves the menu without a replay save.
                SplashTxt.text = SplashTxtType;
                StartCoroutine("loadGUI");
            }
            else
            {
                // In a running, unpaused race, the replay is saved during the delay before the
                // menu loads.
                SplashTxt.text = "Saving Replay & " + SplashTxtType;
                StartCoroutine("SaveReplay");
            }
            // These flags are set right away, while the splash screen covers the one-second wait.
            GlobalSettings.StartRace = false;
            GlobalSettings.FinishRace = false;
            GlobalSettings.GUIini = true;
            GlobalSettings.ToGUI = true;
            GlobalSettings.StopSound = true;
            GlobalFunctions.AlphaZero(globalSettings.SplashScreenComponents, 1, 1);
        }
    }

    public virtual IEnumerator SaveReplay()
    {
        yield return new WaitForSeconds(1);
        manageReplay.saveReplay();
        Application.LoadLevel("GUI");
    }
    public virtual IEnumerator loadGUI()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel("GUI");
    }
}
