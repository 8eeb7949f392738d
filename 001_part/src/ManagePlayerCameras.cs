/*
 * Switches the player's view between several cameras and widens the active view while nitro is on.
 * Start collects the follow, bonnet, wheel and overhead cameras, plus two child cameras that are
 * reparented to follow whichever view is chosen. setCamera enables the chosen camera and moves the
 * children onto it. Update eases field of view, and the follow distance for the follow camera,
 * toward nitro or default values. OnPress cycles GlobalSettings.CameraChoice and stores it in
 * PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class ManagePlayerCameras : MonoBehaviour
{
    private GlobalSettings GlobalSettings;
    private InGameVehicleArray inGameVehicleArray;
    private VehicleController vehicleController;
    private Accelerator accelerator;
    private FollowVehicleCamera followVehicleCamera;
    /// <summary>
    /// Indices match CameraChoice: 0 follow, 1 bonnet, 2 wheel, 3 overhead. Slot 4 holds the
    /// Penumbra camera.
    /// </summary>
    private Camera[] Cameras;
    /// <summary>
    /// These cameras are parented to the chosen camera and copy its pose and field of view.
    /// </summary>
    private Camera[] ChildCamera;
    private float FOVdef;
    private float FOVnitro;
    private bool SetStart = false;
    private float DistDef;
    /// <summary>
    /// Follow-camera distance targeted while nitro is on. DistDef is read from FollowVehicleCamera
    /// at start.
    /// </summary>
    private float DistNitro = 3.3f;
    private GameObject SuperCharger;

    public virtual void Start()
    {
        if (InGameVehicleArray.FindObjectOfType(typeof(InGameVehicleArray)))
            inGameVehicleArray = (InGameVehicleArray)InGameVehicleArray.FindObjectOfType(typeof(InGameVehicleArray));

        // Slot 0 of Vehicles is taken as the player's vehicle.
        GameObject Vehicle = (GameObject)inGameVehicleArray.Vehicles[0];
        vehicleController = (VehicleController)Vehicle.GetComponent(typeof(VehicleController));

        Cameras = new Camera[6];

        ChildCamera = new Camera[2];

        // Penumbra is also stored as Cameras[4] further down.
        ChildCamera[0] = (Camera)GameObject.Find("/ManagePlayer/Penumbra").GetComponent(typeof(Camera));
        ChildCamera[1] = (Camera)GameObject.Find("/ManagePlayer/Track").GetComponent(typeof(Camera));

        Cameras[0] = (Camera)GameObject.Find("PlayerFollow").GetComponent(typeof(Camera));
        Cameras[1] = (Camera)GameObject.Find("/0/CamBonnet").GetComponent(typeof(Camera));
        Cameras[2] = (Camera)GameObject.Find("/0/CamwheelLeft").GetComponent(typeof(Camera));
        Cameras[3] = (Camera)GameObject.Find("/ManagePlayer/OverHeadCamera").GetComponent(typeof(Camera));
        Cameras[4] = (Camera)GameObject.Find("/ManagePlayer/Penumbra").GetComponent(typeof(Camera));

        // The vehicle's whole hierarchy is searched. If several children are named "SuperCharger",
        // the last one found is kept.
        foreach (Transform child in Vehicle.GetComponentsInChildren(typeof(Transform)))
        {
            if (child.name == "SuperCharger")
                SuperCharger = child.gameObject;
        }

        // The nitro view is 35 degrees wider. For example, a default of 60 gives a target of 95.
        FOVdef = Cameras[GlobalSettings.CameraChoice].fieldOfView;
        FOVnitro = FOVdef + 35;

        if (Accelerator.FindObjectOfType(typeof(Accelerator)))
            accelerator = (Accelerator)Accelerator.FindObjectOfType(typeof(Accelerator));

        if (FollowVehicleCamera.FindObjectOfType(typeof(FollowVehicleCamera)))
            followVehicleCamera = (FollowVehicleCamera)FollowVehicleCamera.FindObjectOfType(typeof(FollowVehicleCamera));

        DistDef = followVehicleCamera.distance;
    }

    public virtual void Update()
    {
        // setCamera runs only once, on the first frame a non-zero choice is seen during
        // FirstStart. SetStart keeps it from running every frame.
        if (GlobalSettings.FirstStart)
        {
            if (GlobalSettings.CameraChoice != 0 && !SetStart)
            {
                SetStart = true;
                setCamera();
            }
        }

        // While paused, field of view and distance are left as they are.
        if (GlobalSettings.isPaused) return;

        if (!GlobalSettings.FinishRace && GlobalSettings.CameraChoice != 2)
        {
            int i;
            if (vehicleController.NitroON && GlobalSettings.CameraChoice != 2 && !GlobalSettings.FinishRace)
            {
                // The lerp factor is Time.deltaTime * 3, so at 60 fps each frame closes about 5%
                // of the gap. From 60 toward 95, the first frame gives 60 + 35 * 0.05 = 61.75.
                Cameras[GlobalSettings.CameraChoice].fieldOfView = Mathf.Lerp(Cameras[GlobalSettings.CameraChoice].fieldOfView, FOVnitro, Time.deltaTime * 3);

                for (i = 0; i < ChildCamera.Length; i++)
                    ChildCamera[i].fieldOfView = Cameras[GlobalSettings.CameraChoice].fieldOfView;

                // Only the follow camera (choice 0) also pulls closer. The other views change only
                // their field of view.
                if (GlobalSettings.CameraChoice == 0)
                    followVehicleCamera.distance = Mathf.Lerp(followVehicleCamera.distance, DistNitro, Time.deltaTime * 3);
            }
            else
            {
                // Easing stops once the floored field of view equals FOVdef. For a whole-number
                // FOVdef, that means once the value is within one degree above it.
                if (Mathf.Floor(Cameras[GlobalSettings.CameraChoice].fieldOfView) != FOVdef)
                {
                    Cameras[GlobalSettings.CameraChoice].fieldOfView = Mathf.Lerp(Cameras[GlobalSettings.CameraChoice].fieldOfView, FOVdef, Time.deltaTime * 2);

                    for (i = 0; i < ChildCamera.Length; i++)
                        ChildCamera[i].fieldOfView = Cameras[GlobalSettings.CameraChoice].fieldOfView;

                    if (GlobalSettings.CameraChoice == 0)
                        followVehicleCamera.distance = Mathf.Lerp(followVehicleCamera.distance, DistDef, Time.deltaTime * 2);
                }
            }
        }
    }

    public virtual void setCamera()
    {
        int i;
        // Only the four selectable cameras, indices 0 to 3, are switched. The chosen one is
        // enabled and the rest are disabled.
        for (i = 0; i < 4; i++)
        {
            if (i == GlobalSettings.CameraChoice)
                Cameras[i].enabled = true;
            else
                Cameras[i].enabled = false;
        }

        for (i = 0; i < ChildCamera.Length; i++)
        {
            // Reparenting makes the child cameras move with the chosen view from then on. Their
            // position and rotation are snapped to it immediately.
            ChildCamera[i].transform.parent = Cameras[GlobalSettings.CameraChoice].transform;
            ChildCamera[i].transform.position = Cameras[GlobalSettings.CameraChoice].transform.position;
            ChildCamera[i].transform.rotation = Cameras[GlobalSettings.CameraChoice].transform.rotation;
            // The defaults are taken again from the newly chosen camera, so the nitro easing in
            // Update targets that camera's own base field of view.
            FOVdef = ChildCamera[i].fieldOfView = Cameras[GlobalSettings.CameraChoice].fieldOfView;
            FOVnitro = FOVdef + 35;
        }

        GlobalSettings.CameraCurrent = Cameras[GlobalSettings.CameraChoice];

        // This runs only when that upgrade entry for the current vehicle is 1. The supercharger is
        // then hidden in the bonnet view (choice 1) and shown in every other view.
        if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][4][1] == 1)
        {
            if (GlobalSettings.CameraChoice == 1)
                SuperCharger.SetActive(false);
            else
                SuperCharger.SetActive(true);
        }
    }

    public virtual void OnPress(System.Object isDown)
    {
        if (System.Convert.ToBoolean(isDown))
        {
            // The choice cycles 0 → 1 → 2 → 3 → 0.
            if (GlobalSettings.CameraChoice < 3)
                GlobalSettings.CameraChoice++;
            else
                GlobalSettings.CameraChoice = 0;

            setCamera();
            // The choice is stored so the next race starts with the same view.
            PlayerPrefs.SetInt("CameraChoice", GlobalSettings.CameraChoice);
        }
    }
}
