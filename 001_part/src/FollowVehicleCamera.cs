/*
 * Moves the camera through a race in two modes: before GlobalSettings.FirstStart is set it pans
 * along a chain of intro points, and after that it trails behind the player's vehicle. Start takes
 * the player from entry 0 of the in-game vehicle array. It reads the intro points from the
 * children of CamRaceStart, sorts them and adds a closing point behind the car. LateUpdate picks
 * the mode each frame. PathFollow keeps its progress in startPoint, endPoint, startTime and
 * targetwaypoint between frames. target and vehicleController are set only in Start, so Start must
 * run before LateUpdate.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FollowVehicleCamera : MonoBehaviour
{

    private InGameVehicleArray inGameVehicleArray;

    private AI_RecordSpeed ai_RecordSpeed;

    [HideInInspector]
    public VehicleController vehicleController;

    public LayerMask TargetLayers = 0;

    public float CheckDistance = 1.5f;

    private Transform target;

    public float distance = 2f;

    public float TargetY = 1f;

    /// <summary>
    /// Camera heights above the car. Start picks one by GlobalSettings.VehicleChoice, so that value
    /// must index one of these six entries.
    /// </summary>
    private float[] CarCamH = new float[] { 2.4f, 2.8f, 2.8f, 2f, 2f, 2f };

    private float height;

    private float JumpOffset;

    private Camera skyCam;

    private Camera PlayerFollow;

    private GameObject PlayerFollowObj;

    public float heightDamping = 2f;

    public float rotationDamping = 3f;

    private GameObject Player_0;

    private GameObject CamRaceStart;

    private Vector3[] CamRaceStartVec;

    private int ChildCount;

    private bool once;

    private Vector3 startPoint;

    private Vector3 endPoint;

    private float startTime;

    private int targetwaypoint;

    private Vector3 CamPosDefault;

    public bool Lock;

    public virtual void Start()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)) != null)
        {
            inGameVehicleArray = ((InGameVehicleArray)UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)));
            object playerEntry = inGameVehicleArray.Vehicles[0];
            if (!(playerEntry is GameObject))
            {
                playerEntry = RuntimeServices.Coerce(playerEntry, typeof(GameObject));
            }
            Player_0 = (GameObject)playerEntry;
            target = Player_0.transform;
            vehicleController = ((VehicleController)Player_0.GetComponent(typeof(VehicleController)));
        }
        PlayerFollowObj = GameObject.Find("PlayerFollow");
        PlayerFollow = GameObject.Find("PlayerFollow").camera;
        CamRaceStart = GameObject.Find("CamRaceStart");
        // For example, VehicleChoice 1 puts the camera 2.8 units above the car's pivot.
        height = CarCamH[GlobalSettings.VehicleChoice];
        ChildCount = CamRaceStart.transform.childCount;
        // One slot more than the intro points, for the closing point behind the car.
        CamRaceStartVec = new Vector3[ChildCount + 1];
        GameObject[] introWaypoints = new GameObject[ChildCount];
        for (int i = 0; i < ChildCount; i++)
        {
            introWaypoints[i] = CamRaceStart.transform.GetChild(i).gameObject;
        }
        // The children go through GlobalFunctions.sortArray as a UnityScript Array and come back
        // as a built-in GameObject array. The pan visits them in the order that results.
        introWaypoints = (GameObject[])GlobalFunctions.sortArray((UnityScript.Lang.Array)introWaypoints, true).ToBuiltin(typeof(GameObject));
        for (int j = 0; j < ChildCount + 1; j++)
        {
            // The sorted waypoints fill the first ChildCount slots. The last slot holds the trailing
            // position behind the car, so the pan ends exactly where LateUpdate takes over.
            if (j < ChildCount)
            {
                CamRaceStartVec[j] = introWaypoints[j].transform.position;
            }
            else
            {
                CamRaceStartVec[j] = target.position;
                // Same offset as LateUpdate: distance units back along the car's yaw only, so
                // pitch and roll don't move the camera.
                CamRaceStartVec[j] -= Quaternion.Euler(0f, target.eulerAngles.y, 0f) * Vector3.forward * distance;
                CamRaceStartVec[j].y = target.position.y + height;
            }
        }
        // From here on only the copied Vector3 positions are used, so the object can be turned
        // off.
        CamRaceStart.SetActive(false);
        // Any CameraChoice other than 0 hands rendering from GlobalSettings.CameraCurrent to the
        // PlayerFollow camera.
        if (GlobalSettings.CameraChoice != 0)
        {
            GlobalSettings.CameraCurrent.enabled = false;
            PlayerFollow.enabled = true;
        }
    }

    /// <summary>
    /// Moves ObjTransform one straight segment at a time. Each segment lasts (t + 1) / (points - 1)
    /// seconds: with 4 points and t = 2.7, each of the 3 segments takes about 1.23 s. The first
    /// segment is timed against startTime's initial value of zero. Lerp clamps fraction at 1, so
    /// the object waits on endPoint until the switch, and it stays on the last point once that is
    /// reached.
    /// </summary>
    public virtual void PathFollow(Vector3[] spline, GameObject ObjTransform, float t)
    {
        int segments = spline.Length - 1;
        float segmentTime = (t + 1f) / segments;
        float fraction = (Time.time - startTime) / segmentTime;
        // The first call seeds the first segment from points 0 and 1.
        if (targetwaypoint == 0)
        {
            startPoint = spline[0];
            endPoint = spline[1];
            targetwaypoint++;
        }
        ObjTransform.transform.position = Vector3.Lerp(startPoint, endPoint, fraction);
        // Any time past the segment's end is dropped: the next segment is timed from this frame.
        if (!(fraction < 1f) && targetwaypoint < spline.Length - 1)
        {
            startTime = Time.time;
            targetwaypoint++;
            startPoint = endPoint;
            endPoint = spline[targetwaypoint];
        }
        transform.LookAt(new Vector3(target.position.x, target.position.y + TargetY, target.position.z), Vector3.up);
    }

    public virtual void Update()
    {
        if (!GlobalSettings.StartRace && !once)
        {
            once = true;
        }
    }

    public virtual void LateUpdate()
    {
        if (!GlobalSettings.FirstStart)
        {
            // Across all segments the pan lasts PreCountDown - 0.3 + 1 seconds.
            PathFollow(CamRaceStartVec, transform.gameObject, GlobalSettings.PreCountDown - 0.3f);
            return;
        }
        // A carTrackZO above 0.07 lifts the camera, easing toward that value clamped to 0..2. At
        // or below 0.07 the lift drops to zero at once.
        if (vehicleController.carTrackZO > 0.07f)
        {
            JumpOffset = Mathf.Lerp(JumpOffset, Mathf.Clamp(vehicleController.carTrackZO, 0f, 2f), Time.deltaTime * 3f);
        }
        else
        {
            JumpOffset = 0f;
        }
        float wantedYaw = target.eulerAngles.y;
        float wantedHeight = target.position.y + height + JumpOffset;
        float currentYaw = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // CameraLock snaps yaw and height to their targets. Otherwise they ease toward them, and
        // LerpAngle takes the short way across the 0/360 wrap.
        if (vehicleController.CameraLock)
        {
            currentHeight = wantedHeight;
            currentYaw = wantedYaw;
        }
        else
        {
            currentYaw = Mathf.LerpAngle(currentYaw, wantedYaw, 5f * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, 7f * Time.deltaTime);
        }
        Quaternion currentRotation = Quaternion.Euler(0f, currentYaw, 0f);
        // The position is rebuilt from the target every frame, so only yaw and height lag. The
        // horizontal distance to the car is always exactly distance.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        Vector3 position = transform.position;
        position.y = currentHeight;
        transform.position = position;
        transform.LookAt(new Vector3(target.position.x, target.position.y + TargetY, target.position.z), Vector3.up);
    }
}
