/*
 * Handles the button that revives a crashed player in place and charges stars for it. Awake finds
 * the UI objects by name, and Start finds the shared managers and takes the player's car from slot
 * 0 of the vehicle array. While the player is dead and the button's collider is enabled, Update
 * pulses the cost label and star background. A press resets the car and death state, deducts the
 * cost and refreshes the star counter. It then restarts the stopped opponents and reports the
 * track-back. The KillDeath coroutine finishes the revival in two 0.1-second steps.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;

// this script sends the player's vehicle back on track after a crash, paid with stars
[Serializable]
public class BackToTrack : MonoBehaviour
{
    private InGameVehicleArray inGameVehicleArray;
    private GlobalSettings globalSettings;
    private VehicleController vehicleController;
    private ProcessWayPoint processWayPoint;
    private ManageDeath manageDeath;
    private ExtraPoints extraPoints;
    private GameObject InGame;
    private GameObject DeathScreen;
    private GameObject Pause;
    private GameObject BackOnTrack;
    private UILabel HUD_Collect;
    private GameObject BackTrackCost;
    private GameObject StarsBG;
    public float v;

    public virtual void Awake()
    {
        Pause = GameObject.Find("Pause");
        InGame = GameObject.Find("InGame");
        DeathScreen = GameObject.Find("DeathScreen");
        BackOnTrack = GameObject.Find("BackOnTrack");
        BackTrackCost = GameObject.Find("BackTrackCost");
        StarsBG = GameObject.Find("BackTrackStar");
        HUD_Collect = (UILabel)GameObject.Find("HUD_Collect").GetComponent(typeof(UILabel));
    }

    public virtual void Start()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray))) inGameVehicleArray = (InGameVehicleArray)UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray));
        if (UnityEngine.Object.FindObjectOfType(typeof(ManageDeath))) manageDeath = (ManageDeath)UnityEngine.Object.FindObjectOfType(typeof(ManageDeath));
        if ((typeof(ExtraPoints) != null)) extraPoints = (ExtraPoints)UnityEngine.Object.FindObjectOfType(typeof(ExtraPoints));
        // Slot 0 of the vehicle array is taken as the player's car; the other slots are opponents,
        // which OnPress restarts.
        GameObject PlayerCar = (GameObject)RuntimeServices.Coerce(inGameVehicleArray.Vehicles[0], typeof(GameObject));
        if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
        vehicleController = (VehicleController)PlayerCar.GetComponent(typeof(VehicleController));
        processWayPoint = (ProcessWayPoint)PlayerCar.GetComponent(typeof(ProcessWayPoint));
    }

    public virtual void Update()
    {
        if (GlobalSettings.PlayerDead)
        {
            // The button's collider being enabled is the condition for pulsing, so the blink only
            // runs while the button can be pressed.
            if (BackOnTrack.collider.enabled)
            {
                // PingPong moves v between 0 and 1 and back every 2/3 second; at Time.time 0.5 the
                // input is 1.5, giving v = 0.5.
                v = Mathf.PingPong(Time.time * 3, 1);
                // A zero duration makes the alpha follow v on every frame rather than tweening
                // towards it.
                TweenAlpha.Begin(BackTrackCost, 0, v);
                TweenAlpha.Begin(StarsBG, 0, v);
            }

        }
    }

    public virtual void OnPress(object isDown)
    {
        if (RuntimeServices.ToBool(isDown))
        {
            // Presses made while more than one finger is touching are ignored.
            if (UICamera.touchCount > 1) return;
            ((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
            // The death values are zeroed and DamageCheck is set to 110 before the flags on the
            // controller are cleared in KillDeath.
            vehicleController.ResetCar = true;
            GlobalSettings.PlayerDead = false;
            vehicleController.deathDrag = 0;
            processWayPoint.DeathSplineDist = 0;
            manageDeath.DamageCheck = 110;
            GlobalSettings.InFade = true;
            // The revival cost is added to the stars spent, and the balance is rebuilt from
            // scratch. For example, 10 collected, 0 spent and a cost of 3 give a balance of 7, and
            // with 20 PlayerStars the HUD shows 27.
            extraPoints.SpentStars = (int)(extraPoints.SpentStars + processWayPoint.BackTrackValue);
            extraPoints.StarsBalance = extraPoints.CollectedStars - extraPoints.SpentStars;
            HUD_Collect.text = (extraPoints.StarsBalance + GlobalSettings.PlayerStars).ToString();
            // The coroutine is started by name, so renaming KillDeath breaks this call.
            StartCoroutine("KillDeath");
            GlobalFunctions.AlphaZero(globalSettings.DeathComponents, 0.2f, 0);
            GlobalFunctions.AlphaZero(globalSettings.BackOnTrackComponents, 0.2f, 0);

            // Index 0 is skipped because the player's car was reset above. Each opponent's saved
            // velocities are read at i - 1, so ManageDeath's arrays hold opponents only.
            for (int i = 0; i < inGameVehicleArray.Vehicles.length; i++)
            {
                if (i > 0)
                {
                    GameObject OtherVehicle = (GameObject)RuntimeServices.Coerce(inGameVehicleArray.Vehicles[i], typeof(GameObject));
                    // Physics is turned back on before the saved linear and angular velocities are
                    // restored, and WakeUp resumes simulation straight away.
                    OtherVehicle.rigidbody.isKinematic = false;
                    OtherVehicle.rigidbody.velocity = (Vector3)manageDeath.DirectionalVelocity[i - 1];
                    OtherVehicle.rigidbody.angularVelocity = (Vector3)manageDeath.AngularVelocity[i - 1];
                    OtherVehicle.rigidbody.WakeUp();
                    GlobalFunctions.AlphaZero(globalSettings.BackOnTrackComponents, 0.1f, 0);
                }
            }

            // Building the WWW starts a POST with the install ID and current race number. Its
            // response is not read here.
            string getTrackbacks = "http://stats.example/php/rocky4x4Stats.php?ID=" + GlobalSettings.InstallID + "&TrackBacks=" + GlobalSettings.CurrentRace.ToString();
            WWWForm postForm = new WWWForm();
            postForm.AddField("pass", "YOUR_STATS_PASSWORD");
            WWW sendToServer = new WWW(getTrackbacks, postForm);
        }
    }

    public virtual IEnumerator KillDeath()
    {
        // The first 0.1-second step clears the dying and dead flags and sets full throttle. The
        // second step hides the death and back-on-track screens and re-enables pausing.
        yield return new WaitForSeconds(0.1f);
        vehicleController.isDying = false;
        vehicleController.isDead = false;
        vehicleController.AccInput = 1;
        yield return new WaitForSeconds(0.1f);
        DeathScreen.SetActive(false);
        BackOnTrack.SetActive(false);
        Pause.collider.enabled = true;
    }

    public virtual void Main()
    {
    }
}
