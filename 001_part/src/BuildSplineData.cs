using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Reads waypoint marker groups under this object once in Awake and flattens them into arrays
/// indexed by waypoint number.
/// </summary>
[Serializable]
public class BuildSplineData : MonoBehaviour
{
    private GlobalFunctions GlobalFunctions;
    private WayPointData wayPointData;
    private GameObject managePlayer;
    private GameObject[] Routes;
    private GameObject WayPointsCntr;
    private GameObject WayPointsAI;
    private GameObject WayPointsOT_L;
    private GameObject WayPointsOT_R;
    public float[,] CenterData;
    public Vector2[,] VectorData;
    public float[,] RotationData;
    public float[,] SpeedData;
    public bool[,] NitroDataAI;
    public float[,] ActualSpeed;
    public Vector3[,] AIVelocity;
    public float[,] CenterSplineHieght;
    public Vector3[,] DeathSplines;
    public float[,] DeathSplinesRot;
    public float[,,] DeathSplinesData;
    public Camera[] ReplayCameras;
    [HideInInspector]
    public int WayPointCount;
    [HideInInspector]
    public int LastWayPoint;

    public BuildSplineData()
    {
    }

    public virtual void Awake()
    {
        int num;
        for (num = 0; num < transform.childCount; num++)
        {
            GameObject gameObject = transform.GetChild(num).gameObject;
            // If several children share a name, the last one wins. If a name is missing, its field
            // stays null and later lookups on it fail.
            if (gameObject.name == "WayPointsAI")
                WayPointsAI = gameObject;
            if (gameObject.name == "WayPointsOT_R")
                WayPointsOT_R = gameObject;
            if (gameObject.name == "WayPointsOT_L")
                WayPointsOT_L = gameObject;
            if (gameObject.name == "WayPointsCntr")
                WayPointsCntr = gameObject;
        }
        // Table sizes come from the centre markers. The AI and overtaking groups are indexed with
        // the same numbers, so each is expected to have the same child count.
        WayPointCount = WayPointsCntr.transform.childCount;
        LastWayPoint = WayPointCount - 1;
        DeathSplines = new Vector3[WayPointCount, 2];
        DeathSplinesRot = new float[WayPointCount, 2];
        DeathSplinesData = new float[WayPointCount, 2, 8];
        // Slot 5 defaults to -1 to mean "no zone here". A real zone's end index is 0 or more, so
        // the default 0 would be ambiguous.
        for (num = 0; num < WayPointCount; num++)
        {
            DeathSplinesData[num, 0, 5] = -1;
            DeathSplinesData[num, 1, 5] = -1;
        }

        BuildDeathCheck(WayPointsCntr);
        // This must be allocated before BuildCenterData, which fills it.
        NitroDataAI = new bool[WayPointCount, 8];
        CenterData = BuildCenterData(WayPointsCntr);
        VectorData = new Vector2[WayPointCount, 4];
        BuildVectorArray(WayPointsAI, WayPointsOT_R, WayPointsOT_L, WayPointsCntr);
        RotationData = new float[WayPointCount, 2];
        BuildRotArray(WayPointsCntr, WayPointsAI);
        SpeedData = new float[WayPointCount, 8];
        BuildSpeedData(WayPointsAI);
        ActualSpeed = new float[WayPointCount, 8];
        BuildSpeedData(WayPointsAI);
        ReplayCameras = new Camera[WayPointCount];
        BuildReplayCameras(WayPointsCntr);
        AIVelocity = new Vector3[WayPointCount, 2];
    }

    public virtual void Start()
    {
        // Start runs after every Awake, so the tables are already copied and the markers can go.
        // When Record_AI is set, the AI and overtaking markers are kept.
        Destroy(WayPointsCntr);
        if (!GlobalSettings.Record_AI)
        {
            Destroy(WayPointsAI);
            Destroy(WayPointsOT_L);
            Destroy(WayPointsOT_R);
        }
    }

    public virtual void BuildReplayCameras(GameObject WayPoints)
    {
        WayPointData wayPointData = null;
        int num = WayPoints.transform.childCount;
        GameObject[] tempArray = new GameObject[num];
        if (num > 0)
        {
            int num1;
            for (num1 = 0; num1 < num; num1++)
                tempArray[num1] = WayPoints.transform.GetChild(num1).gameObject;
            tempArray = (GameObject[]) GlobalFunctions.sortArray(new Array(tempArray), true).ToBuiltin(typeof(GameObject));
            for (num1 = 0; num1 < num; num1++)
            {
                wayPointData = (WayPointData) tempArray[num1].transform.GetComponent(typeof(WayPointData));
                // Waypoints without a camera keep a null entry, so ReplayCameras stays
                // index-aligned with the other tables.
                if (wayPointData.ReplayCamera != null)
                    ReplayCameras[num1] = wayPointData.ReplayCamera;
                else
                    ReplayCameras[num1] = null;
            }
        }
    }

    public virtual Vector2[] BuildVectorSubData(GameObject WayPoints)
    {
        WayPointData wayPointData = null;
        int num = WayPoints.transform.childCount;
        GameObject[] tempArray = new GameObject[num];
        Vector2[] vector2Array = new Vector2[num];
        if (num > 0)
        {
            int num1;
            for (num1 = 0; num1 < num; num1++)
                tempArray[num1] = WayPoints.transform.GetChild(num1).gameObject;
            tempArray = (GameObject[]) GlobalFunctions.sortArray(new Array(tempArray), true).ToBuiltin(typeof(GameObject));
            for (num1 = 0; num1 < num; num1++)
            {
                wayPointData = (WayPointData) tempArray[num1].transform.GetComponent(typeof(WayPointData));
                // Only x and z are kept, which places points on the ground plane.
                vector2Array[num1] = new Vector2(tempArray[num1].transform.position.x, tempArray[num1].transform.position.z);
            }
        }
        return vector2Array;
    }

    public virtual void BuildDeathCheck(GameObject WayPoints)
    {
        int count = WayPoints.transform.childCount;
        GameObject[] TempArray = new GameObject[count];
        if (count > 0)
        {
            int i1;
            for (i1 = 0; i1 < count; i1++)
                TempArray[i1] = WayPoints.transform.GetChild(i1).gameObject;
            // Every builder sorts its children the same way, so index num1 refers to the same
            // waypoint in every table.
            TempArray = (GameObject[]) GlobalFunctions.sortArray(new Array(TempArray), true).ToBuiltin(typeof(GameObject));
            for (i1 = 0; i1 < count; i1++)
            {
                GameObject WayPointsNode = TempArray[i1];
                int cntr = WayPointsNode.transform.childCount;
                if (cntr > 0)
                {
                    int i2;
                    for (i2 = 0; i2 < cntr; i2++)
                    {
                        GameObject Parent = WayPointsNode.transform.GetChild(i2).gameObject;
                        DeathSplineSettings DSS = null;
                        int i3;
                        // Column 0 of DeathSplines, DeathSplinesRot and DeathSplinesData is the
                        // left zone and column 1 the right. A zone that overlaps an earlier one
                        // overwrites its slots, because waypoints are processed in sorted order.
                        if (Parent.name == "WayPointsD_L")
                        {
                            DSS = (DeathSplineSettings) Parent.transform.GetComponent(typeof(DeathSplineSettings));
                            int pointer1 = 0;
                            int count1 = Parent.transform.childCount;
                            for (i3 = 0; i3 < count1; i3++)
                            {
                                int index;
                                // Zones can run past the last waypoint and wrap to the start.
                                // pointer1 holds the last i3 that still fit, so the first overflow
                                // lands on 0. With count 10, i1 8 and count1 4, i3 0..3 map to 8,
                                // 9, 0, 1.
                                if (i1 + i3 < count)
                                {
                                    index = i1 + i3;
                                    pointer1 = i3;
                                }
                                else
                                    index = i3 - pointer1 - 1;
                                DeathSplines[index, 0] = Parent.transform.GetChild(i3).transform.position;
                                DeathSplinesRot[index, 0] = Parent.transform.GetChild(i3).transform.eulerAngles.y;
                                // Slot layout: 0 distance, 1 time, 2 direction (0 Vertical, 1
                                // Horizontal, 2 Both), 3 method (0 distance, 1 timer), 4
                                // difficulty (0 all, 1 medium and up, 2 difficult only), 5 end
                                // index, 6 groundless flag, 7 back-on-track value.
                                DeathSplinesData[index, 0, 0] = DSS.DeathDistance;
                                DeathSplinesData[index, 0, 1] = DSS.DeathTime;
                                float num = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Vertical)
                                    num = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Horizontal)
                                    num = 1f;
                                if (DSS.CheckDirection == CheckDir.Both)
                                    num = 2f;
                                DeathSplinesData[index, 0, 2] = num;
                                if (DSS.Method == method.UseDistance)
                                    num = 0.0f;
                                if (DSS.Method == method.UseTimer)
                                    num = 1f;
                                DeathSplinesData[index, 0, 3] = num;
                                if (DSS.ActiveOn == activeOn.Easy_Medium_Difficult)
                                    num = 0.0f;
                                if (DSS.ActiveOn == activeOn.Medium_Difficult)
                                    num = 1f;
                                if (DSS.ActiveOn == activeOn.Difficult)
                                    num = 2f;
                                DeathSplinesData[index, 0, 4] = num;
                                // The zone's end index is stored unwrapped, so it can exceed
                                // LastWayPoint. In the example above it is 11.
                                DeathSplinesData[index, 0, 5] = i1 + count1 - 1;
                                // Slot 6 is set to 1 only for groundless zones that check
                                // vertically. Otherwise it stays 0.
                                if (DSS.IsGroundLess && DSS.CheckDirection == CheckDir.Vertical)
                                    DeathSplinesData[index, 0, 6] = 1f;
                                DeathSplinesData[index, 0, 7] = DSS.BackOnTrackValue;
                            }
                        }
                        if (Parent.name == "WayPointsD_R")
                        {
                            DSS = (DeathSplineSettings) Parent.transform.GetComponent(typeof(DeathSplineSettings));
                            int pointer1 = 0;
                            int count1 = Parent.transform.childCount;
                            for (i3 = 0; i3 < count1; i3++)
                            {
                                int index;
                                if (i1 + i3 < count)
                                {
                                    index = i1 + i3;
                                    pointer1 = i3;
                                }
                                else
                                    index = i3 - pointer1 - 1;
                                DeathSplines[index, 1] = Parent.transform.GetChild(i3).transform.position;
                                DeathSplinesRot[index, 1] = Parent.transform.GetChild(i3).transform.eulerAngles.y;
                                DeathSplinesData[index, 1, 0] = DSS.DeathDistance;
                                DeathSplinesData[index, 1, 1] = DSS.DeathTime;
                                float num = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Vertical)
                                    num = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Horizontal)
                                    num = 1f;
                                if (DSS.CheckDirection == CheckDir.Both)
                                    num = 2f;
                                DeathSplinesData[index, 1, 2] = num;
                                if (DSS.Method == method.UseDistance)
                                    num = 0.0f;
                                if (DSS.Method == method.UseTimer)
                                    num = 1f;
                                DeathSplinesData[index, 1, 3] = num;
                                if (DSS.ActiveOn == activeOn.Easy_Medium_Difficult)
                                    num = 0.0f;
                                if (DSS.ActiveOn == activeOn.Medium_Difficult)
                                    num = 1f;
                                if (DSS.ActiveOn == activeOn.Difficult)
                                    num = 2f;
                                DeathSplinesData[index, 1, 4] = num;
                                DeathSplinesData[index, 1, 5] = i1 + count1 - 1;
                                if (DSS.IsGroundLess && DSS.CheckDirection == CheckDir.Vertical)
                                    DeathSplinesData[index, 1, 6] = 1f;
                                DeathSplinesData[index, 1, 7] = DSS.BackOnTrackValue;
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void BuildVectorArray(GameObject AI, GameObject OT_R, GameObject OT_L, GameObject Cntr)
    {
        int count = AI.transform.childCount;
        Vector2[] vector2Array5 = BuildVectorSubData(AI);
        Vector2[] vector2Array6 = BuildVectorSubData(OT_R);
        Vector2[] vector2Array7 = BuildVectorSubData(OT_L);
        Vector2[] vector2Array8 = BuildVectorSubData(Cntr);
        // No AI markers leaves VectorData at its zeroed defaults.
        if (count <= 0)
            return;
        int index;
        for (index = 0; index < count; index++)
        {
            // Columns: 0 AI line, 1 right overtaking line, 2 left overtaking line, 3 centre line.
            // Each holds world x and z, with height dropped.
            VectorData[index, 0] = vector2Array5[index];
            VectorData[index, 1] = vector2Array6[index];
            VectorData[index, 2] = vector2Array7[index];
            VectorData[index, 3] = vector2Array8[index];
        }
    }

    public virtual void BuildSpeedData(GameObject AI)
    {
        int count = AI.transform.childCount;
        GameObject[] tempArray = new GameObject[count];
        AISpeed componentAisSpeed = null;
        if (count <= 0)
            return;
        int num1;
        for (num1 = 0; num1 < count; num1++)
            tempArray[num1] = AI.transform.GetChild(num1).gameObject;
        tempArray = (GameObject[]) GlobalFunctions.sortArray(new Array(tempArray), true).ToBuiltin(typeof(GameObject));
        for (num1 = 0; num1 < count; num1++)
        {
            componentAisSpeed = (AISpeed) tempArray[num1].transform.GetComponent(typeof(AISpeed));
            // Each AISpeed supplies eight speed values per waypoint, so its Speed array needs at
            // least eight entries.
            for (int num2 = 0; num2 < 8; num2++)
                SpeedData[num1, num2] = componentAisSpeed.Speed[num2];
        }
    }

    public virtual float[,] BuildCenterData(GameObject WayPoints)
    {
        WayPointData wayPointData = null;
        int count = WayPoints.transform.childCount;
        GameObject[] tempArray = new GameObject[count];
        // Returns a count-by-10 table; an empty group yields a zero-row array.
        float[,] numArray = new float[count, 10];
        if (count > 0)
        {
            int num1;
            for (num1 = 0; num1 < count; num1++)
                tempArray[num1] = WayPoints.transform.GetChild(num1).gameObject;
            tempArray = (GameObject[]) GlobalFunctions.sortArray(new Array(tempArray), true).ToBuiltin(typeof(GameObject));
            for (num1 = 0; num1 < count; num1++)
            {
                wayPointData = (WayPointData) tempArray[num1].transform.GetComponent(typeof(WayPointData));
                float num2 = 0.0f;
                if (wayPointData.TrackSurfaceID == TrackSurface.Tarmak)
                    num2 = 0.0f;
                if (wayPointData.TrackSurfaceID == TrackSurface.SlowRoadSide)
                    num2 = 1f;
                if (wayPointData.TrackSurfaceID == TrackSurface.SlidyMudRoad)
                    num2 = 2f;
                if (wayPointData.TrackSurfaceID == TrackSurface.MudRoad)
                    num2 = 3f;
                if (wayPointData.TrackSurfaceID == TrackSurface.IcyRoad)
                    num2 = 4f;
                float num3 = 0.0f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.Tarmak)
                    num3 = 0.0f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.SlowRoadSide)
                    num3 = 1f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.SlidyMudRoad)
                    num3 = 2f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.MudRoad)
                    num3 = 3f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.IcyRoad)
                    num3 = 4f;
                float num4 = 0.0f;
                // DontChange maps to -1 so that the four cameras can use 0 to 3 (CameraChoice order).
                if (wayPointData.ReplayCameraID == ReplayCamera.DontChange)
                    num4 = -1f;
                if (wayPointData.ReplayCameraID == ReplayCamera.FollowPlayerCamera)
                    num4 = 0.0f;
                if (wayPointData.ReplayCameraID == ReplayCamera.BonnetCamera)
                    num4 = 1f;
                if (wayPointData.ReplayCameraID == ReplayCamera.WheelLeftCamera)
                    num4 = 2f;
                if (wayPointData.ReplayCameraID == ReplayCamera.OverHeadCamera)
                    num4 = 3f;
                // Only columns 0 to 3 are filled, one per vehicle. Columns 4 to 7 stay false.
                NitroDataAI[num1, 0] = wayPointData.RidgeRanger;
                NitroDataAI[num1, 1] = wayPointData.TrailTruck;
                NitroDataAI[num1, 2] = wayPointData.Grizzly;
                NitroDataAI[num1, 3] = wayPointData.RockRascal;
                // Column layout: 0 SwapEqual, 1 NitroDuration, 2 track surface (0 Tarmak, 1
                // SlowRoadSide, 2 SlidyMudRoad, 3 MudRoad, 4 IcyRoad), 3 RecordAirTime, 4 off-track
                // surface (same codes), 5 RecordBendData, 6 PowerSlide, 7
                // replay camera, 8 and 9 off-track reset left and right.
                numArray[num1, 0] = wayPointData.SwapEqual;
                numArray[num1, 1] = wayPointData.NitroDuration;
                numArray[num1, 2] = num2;
                numArray[num1, 3] = wayPointData.RecordAirTime;
                numArray[num1, 4] = num3;
                numArray[num1, 5] = wayPointData.RecordBendData;
                numArray[num1, 6] = wayPointData.PowerSlide;
                numArray[num1, 7] = num4;
                numArray[num1, 8] = wayPointData.OffTrackResetLeft;
                numArray[num1, 9] = wayPointData.OffTrackResetRight;
            }
        }
        return numArray;
    }

    public virtual float[] BuildRotSubData(GameObject WayPoints)
    {
        int count = WayPoints.transform.childCount;
        GameObject[] tempArray = new GameObject[count];
        float[] numArray = new float[count];
        if (count > 0)
        {
            int num;
            for (num = 0; num < count; num++)
                tempArray[num] = WayPoints.transform.GetChild(num).gameObject;
            tempArray = (GameObject[]) GlobalFunctions.sortArray(new Array(tempArray), true).ToBuiltin(typeof(GameObject));
            for (num = 0; num < count; num++)
                numArray[num] = tempArray[num].transform.eulerAngles.y;
        }
        return numArray;
    }

    public virtual void BuildRotArray(GameObject Cntr, GameObject AI)
    {
        int count = Cntr.transform.childCount;
        float[] numArray3 = BuildRotSubData(Cntr);
        float[] numArray4 = BuildRotSubData(AI);
        if (count <= 0)
            return;
        for (int index = 0; index < count; index++)
        {
            // Column 0 is the centre heading and column 1 the AI heading, both as world yaw in
            // degrees from eulerAngles.y.
            RotationData[index, 0] = numArray3[index];
            RotationData[index, 1] = numArray4[index];
        }
    }
}
