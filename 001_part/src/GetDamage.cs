/*
 * Subtracts hit strength from a vehicle's Damage, kept within 0..100, when a crash is detected.
 * For the player car, Update counts a drop in MPH between readings larger than crashThreshold as a
 * crash. For other cars, OnCollisionEnter reacts only to contact with the object named "0" and
 * uses the speed difference to the player. In both cases the excess over the threshold goes
 * through globalSettings.VehicleColStrength, is rounded, and starts the collision sound if it
 * isn't already playing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GetDamage : MonoBehaviour
{
    private VehicleController vehicleController;

    private VehicleController PlayerVehicleController;

    private ProcessWayPoint processWayPoint;

    private GlobalSettings globalSettings;

    private GameObject Vehicle;

    private InGameVehicleArray inGameVehicleArray;

    private GameObject Player_0;

    private float veloDif;

    private float oldVelocity;

    public bool inCollision;

    private float HitStrength;

    public virtual void Start()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)) != null)
        {
            globalSettings = ((GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings)));
        }
        if (!GlobalSettings.isGUI)
        {
            vehicleController = ((VehicleController)transform.root.GetComponent(typeof(VehicleController)));
            processWayPoint = ((ProcessWayPoint)transform.root.GetComponent(typeof(ProcessWayPoint)));
            Vehicle = transform.root.gameObject;
            if (UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)) != null)
            {
                inGameVehicleArray = ((InGameVehicleArray)UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)));
                object playerEntry = inGameVehicleArray.Vehicles[0];
                if (!(playerEntry is GameObject))
                {
                    playerEntry = RuntimeServices.Coerce(playerEntry, typeof(GameObject));
                }
                Player_0 = (GameObject)playerEntry;
                PlayerVehicleController = ((VehicleController)Player_0.GetComponent(typeof(VehicleController)));
            }
            oldVelocity = vehicleController.MPH;
        }
        else
        {
            // In GUI scenes the component removes itself, so Update and OnCollisionEnter never run
            // without the fields set in the branch above.
            UnityEngine.Object.Destroy(this);
        }
    }

    public virtual void Update()
    {
        // For example, 80 MPH last reading and 50 now gives 30. With crashThreshold 20 the curve
        // is read at 10.
        veloDif = oldVelocity - vehicleController.MPH;
        // Vehicles on layer 17, dead vehicles and non-player cars are skipped. oldVelocity only
        // updates inside this branch, so for them it keeps its last value.
        if (Vehicle.layer != 17 && !vehicleController.isDead && vehicleController.PlayerCar)
        {
            if (veloDif > vehicleController.crashThreshold)
            {
                HitStrength = Mathf.Round(globalSettings.VehicleColStrength.Evaluate(veloDif - vehicleController.crashThreshold));
                // Damage falls by the hit and is held at 0 or more: a hit of 30 on Damage 20
                // leaves 0.
                vehicleController.Damage = Mathf.Clamp(vehicleController.Damage - HitStrength, 0f, 100f);
                vehicleController.CollisonAudio.volume = GlobalSettings.SFX;
                if (!vehicleController.CollisonAudio.isPlaying)
                {
                    vehicleController.CollisonAudio.Play();
                }
            }
            oldVelocity = vehicleController.MPH;
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // The player's crashThreshold is used here too.
        if (Vehicle.layer != 17 && !vehicleController.PlayerCar && collision.gameObject.name == "0")
        {
            // This car's MPH minus the player's, so damage only lands when this car is the faster
            // one by more than the threshold.
            veloDif = vehicleController.MPH - PlayerVehicleController.MPH;
            if (veloDif > PlayerVehicleController.crashThreshold)
            {
                HitStrength = Mathf.Round(globalSettings.VehicleColStrength.Evaluate(veloDif - PlayerVehicleController.crashThreshold));
                vehicleController.Damage = Mathf.Clamp(vehicleController.Damage - HitStrength, 0f, 100f);
                vehicleController.CollisonAudio.volume = GlobalSettings.SFX;
                if (!vehicleController.CollisonAudio.isPlaying)
                {
                    vehicleController.CollisonAudio.Play();
                }
            }
        }
    }
}
