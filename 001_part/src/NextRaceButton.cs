/*
 * Runs the "next race" button after a race. When the player can afford it, it pays for and unlocks
 * the following race, then picks the level to load. It shows a splash screen and an interstitial
 * ad. The NextRace coroutine then waits one second and saves the finished race's replay. Next it
 * updates LevelInfo.LevelID, resets the RaceManager found on "ManagePlayer", and loads the level
 * named "Race_" plus the id.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NextRaceButton : MonoBehaviour
{
    private ManageReplay manageReplay;
    private RaceManager raceManager;
    private GlobalSettings globalSettings;
    private GoogleMobileAdsScript googleMobileAdsScript;

    GameObject Player;
    GameObject SplashScreen;
    string SplashTxtType;
    UILabel SplashTxt;
    GameObject SplashStatus;

    public virtual void Awake()
    {
        Player = GameObject.Find("ManagePlayer");

        if (ManageReplay.FindObjectOfType(typeof(ManageReplay)))
            manageReplay = (ManageReplay)ManageReplay.FindObjectOfType(typeof(ManageReplay));
        if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
            globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
        if (GoogleMobileAdsScript.FindObjectOfType(typeof(GoogleMobileAdsScript)))
            googleMobileAdsScript = (GoogleMobileAdsScript)GoogleMobileAdsScript.FindObjectOfType(typeof(GoogleMobileAdsScript));

        SplashScreen = GameObject.Find("SplashScreen").gameObject;
        SplashStatus = GameObject.Find("SplashStatus").gameObject;
        SplashTxt = (UILabel)SplashStatus.GetComponent(typeof(UILabel));
    }

    public virtual void OnPress(System.Object isDown)
    {
        int i;
        // The touch guard and the sound volume run before the isDown check, so they also apply on
        // release.
        if (UICamera.touchCount > 1) return;

        ((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;

        // The level name is built as type + id, so id 3 loads "Race_3".
        string type = "Race_";
        int id = 0;
        int i2 = 0;
        string title = null;
        if (System.Convert.ToBoolean(isDown))
        {

            googleMobileAdsScript.ShowInterstitial();

            GlobalSettings.ToNext = true;
            if (LevelInfo.isRace)
            {
				// The loop keeps overwriting i2, so it ends as the highest index whose entry is 0.
				// For locks [0,0,1,1], i2 is 1.
				for (i = 0; i < GlobalSettings.RaceLocked.Length; i++)
                    if (GlobalSettings.RaceLocked[i] == 0)
                        i2 = i;

                // Unlocking needs all of these: progress short of the last race, the next race
                // locked, the entry after i2 equal to 1, and the next race's cost not above the
                // player's points.
                if (GlobalSettings.RaceProgress < GlobalSettings.NoOfRaces - 1 && GlobalSettings.RaceLocked[GlobalSettings.CurrentRace + 1] != 0 && GlobalSettings.RaceLocked[i2 + 1] == 1 && !(GlobalSettings.RaceValues[GlobalSettings.CurrentRace + 1] > GlobalSettings.PlayerPoints))
                {
                    // The race after the current one is paid for and unlocked, so it is the one
                    // loaded below. The points and the lock array are both persisted.
                    GlobalSettings.PlayerPoints = (int)(GlobalSettings.PlayerPoints - GlobalSettings.RaceValues[GlobalSettings.CurrentRace + 1]);
                    GlobalFunctions.SetSecureInt("PlayerP", GlobalSettings.PlayerPoints);
                    GlobalSettings.RaceLocked[GlobalSettings.CurrentRace + 1] = 0;
					GlobalFunctions.SaveArray("RLock", (UnityScript.Lang.Array)GlobalSettings.RaceLocked, true);
                    PlayerPrefs.Save();
                    // When the race just unlocked is the last one, CheckAllUnlock is called.
                    if (GlobalSettings.CurrentRace + 1 == GlobalSettings.NoOfRaces - 1)
						globalSettings.CheckAllUnlock();
                }
                // From the last race, the id wraps to 0. Otherwise it advances only if the next
                // race is unlocked, and if not, id keeps its initial value 0.
                if (GlobalSettings.CurrentRace < GlobalSettings.NoOfRaces - 1)
                {
                    if (GlobalSettings.RaceLocked[GlobalSettings.CurrentRace + 1] == 0)
			            id = ++GlobalSettings.CurrentRace;
                }
                else
                    id = GlobalSettings.CurrentRace = 0;

                title = GlobalSettings.CurrentLevelTitle = GlobalSettings.RaceTitles[id];
            }

            SplashScreen.SetActive(true);
            // Outside race mode, title stays null, and C# string concatenation treats null as
            // empty.
            SplashTxt.text = "Saving Replay & Loading: " + title + ".....";

            GlobalFunctions.AlphaZero(globalSettings.SplashScreenComponents, 1, 1);

            // id widens to float for NextRace. Whole-number floats print without decimals, so the
            // level name stays "Race_" plus the integer.
            StartCoroutine(NextRace(type, id));
        }
    }

    public virtual IEnumerator NextRace(string type, float id)
    {
        yield return new WaitForSeconds(1);
        manageReplay.saveReplay();
        // The finished race's replay is saved under its own id; the level then becomes the next.
        LevelInfo.LevelID = (int)id;
        // RaceManager is taken from the "ManagePlayer" object found in Awake and reset before the
        // new level loads.
        raceManager = (RaceManager)Player.GetComponent(typeof(RaceManager));
        raceManager.Reset(GlobalSettings.NoIntroPreCountDown);
        Application.LoadLevel(type + id);
    }
}
