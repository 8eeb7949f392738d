/*
 * Turns the brake button, or the editor's vertical axis, into the player vehicle's throttle input
 * and brake light. OnPress records whether the brake is held. Update writes AccInput each frame
 * until the race finishes, so on a device the car accelerates whenever the brake is not held.
 */
using UnityEngine;

[System.Serializable]
public class PlayerBrake : MonoBehaviour
{
    private GlobalSettings GlobalSettings;
    private VehicleController vehicleController;
    private InGameVehicleArray inGameVehicleArray;
    private bool Brake = false;

    public virtual void Start()
    {
        // In a replay of an unfinished race, this component removes itself so it does not drive
        // the recorded vehicle.
        if (!GlobalSettings.FinishRace && GlobalSettings.Replay)
            DestroyImmediate(this);

        if (InGameVehicleArray.FindObjectOfType(typeof(InGameVehicleArray)))
            inGameVehicleArray = (InGameVehicleArray)InGameVehicleArray.FindObjectOfType(typeof(InGameVehicleArray));

        GameObject Vehicle = (GameObject)inGameVehicleArray.Vehicles[0];
        vehicleController = (VehicleController)Vehicle.transform.GetComponent(typeof(VehicleController));
    }

    public virtual void OnPress(System.Object isDown)
    {
        // Presses after the finish are ignored, so Brake keeps its last value.
        if (!GlobalSettings.FinishRace)
        {
            if (System.Convert.ToBoolean(isDown))
                Brake = true;
            else
                Brake = false;
        }
    }

    public virtual void Update()
    {
        if (GlobalSettings.FinishRace) return;

        // In the editor, keyboard or axis input drives the throttle directly, except while
        // recording AI or when the vehicle is dead.
        if (Application.isEditor)
        {
            if (!GlobalSettings.Record_AI && !vehicleController.isDead)
            {
                vehicleController.AccInput = Input.GetAxis("Vertical");
                if (vehicleController.AccInput < 0)
                    vehicleController.BrakeLight.SetActive(true);
                else
                    vehicleController.BrakeLight.SetActive(false);
            }
        }
        else
        {
            // On a device the throttle is either full reverse (-1) or full forward (1). There is
            // no coasting value.
            if (Brake)
            {
                vehicleController.BrakeLight.SetActive(true);
                vehicleController.AccInput = -1;
            }
            else
            {
                vehicleController.BrakeLight.SetActive(false);
                vehicleController.AccInput = 1;
            }
        }
    }
}
