/*
 * Handles the button that leaves a replay, taking one of two paths. If GlobalSettings.FinishRace
 * is false, the press shows a loading splash, sets ToGUI and starts loadGUI, which loads the "GUI"
 * scene 1.2 seconds later. Otherwise the press stays in the race scene: it zeroes the race
 * countdown, clears Replay, locks the camera and lets the player vehicle's CameraLockOff coroutine
 * release it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;

[Serializable]
public class ExitReplay : MonoBehaviour
{
    private GameObject SplashScreen;
    private GameObject SplashStatus;
    private GlobalSettings globalSettings;
    private InGameVehicleArray inGameVehicleArray;
    private VehicleController vehicleController;
    private RaceManager raceManager;

    public virtual void Awake()
    {
        SplashScreen = GameObject.Find("SplashScreen");
        SplashStatus = GameObject.Find("SplashStatus");
        if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
        if (UnityEngine.Object.FindObjectOfType(typeof(RaceManager))) raceManager = (RaceManager)UnityEngine.Object.FindObjectOfType(typeof(RaceManager));
    }

    public virtual void Start()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray))) inGameVehicleArray = (InGameVehicleArray)UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray));
        // The player's car is slot 0 of the shared vehicle array. Its controller is needed only on
        // the finished-race path.
        GameObject PlayerCar = (GameObject)RuntimeServices.Coerce(inGameVehicleArray.Vehicles[0], typeof(GameObject));
        vehicleController = (VehicleController)PlayerCar.GetComponent(typeof(VehicleController));
    }

    public virtual void OnPress(object isDown)
    {
        if (RuntimeServices.ToBool(isDown))
        {
            ((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
            if (!GlobalSettings.FinishRace)
            {
                SplashScreen.SetActive(true);
                ((UILabel)SplashStatus.GetComponent(typeof(UILabel))).text = "Loading " + "Race Menu...";
                GlobalFunctions.AlphaZero(globalSettings.SplashScreenComponents, 1, 1);
                GlobalSettings.ToGUI = true;
                StartCoroutine("loadGUI");
            }
            else
            {
                raceManager.CountDownCounter = 0;
                GlobalSettings.Replay = false;
                vehicleController.CameraLock = true;
                // The coroutine runs on the vehicle controller, so it belongs to that component
                // rather than to this button.
                vehicleController.StartCoroutine("CameraLockOff");
            }
        }
    }

    public virtual IEnumerator loadGUI()
    {
        // The 1.2-second delay keeps the splash on screen before the scene changes. Replay, GUIini
        // and isGUI are set just before loading so the next scene reads them.
        yield return new WaitForSeconds(1.2f);
        GlobalSettings.Replay = false;
        GlobalSettings.GUIini = true;
        GlobalSettings.isGUI = true;
        Application.LoadLevel("GUI");
    }

    public virtual void Main()
    {
    }
}
