/*
 * Reads the waypoint markers placed under this object when it wakes and turns them into arrays
 * indexed by waypoint, so other code can look up per-waypoint track data without walking the
 * scene. Awake finds four marker containers by their names and sizes the per-waypoint tables from
 * the centre container's child count. It then runs the Build methods, and each one collects a
 * container's children, sorts them with GlobalFunctions.sortArray and copies one kind of value per
 * marker. Some builders fill arrays that Awake has to allocate first, and others return a new
 * array. Start then destroys the marker containers, keeping the AI and side lines only when AI
 * recording is on.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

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
    /// <summary>
    /// One row per centre waypoint with 10 columns, filled by BuildCenterData; the column layout is
    /// listed there.
    /// </summary>
    public float[,] CenterData;
    /// <summary>
    /// Top-down (x, z) positions per waypoint: column 0 is the AI line, 1 the right side line, 2
    /// the left side line and 3 the centre line.
    /// </summary>
    public Vector2[,] VectorData;
    /// <summary>
    /// Y headings in degrees per waypoint: column 0 from the centre line, column 1 from the AI
    /// line.
    /// </summary>
    public float[,] RotationData;
    /// <summary>
    /// Speed per waypoint for each of 8 vehicle slots, copied from the AI markers' AISpeed
    /// components.
    /// </summary>
    public float[,] SpeedData;
    /// <summary>
    /// Flags per waypoint for 8 vehicle slots; BuildCenterData sets only columns 0 to 3, and the
    /// rest stay false here.
    /// </summary>
    public bool[,] NitroDataAI;
    public float[,] ActualSpeed;
    public Vector3[,] AIVelocity;
    public float[,] CenterSplineHieght;
    /// <summary>
    /// Death zone point per waypoint and side, where side 0 comes from WayPointsD_L zones and side
    /// 1 from WayPointsD_R zones; DeathSplinesRot holds the matching y angles.
    /// </summary>
    public Vector3[,] DeathSplines;
    public float[,] DeathSplinesRot;
    /// <summary>
    /// Eight values per waypoint and side: 0 DeathDistance, 1 DeathTime, 2 CheckDirection (0
    /// Vertical, 1 Horizontal, 2 Both), 3 Method (0 UseDistance, 1 UseTimer), 4 ActiveOn (0
    /// Easy_Medium_Difficult, 1 Medium_Difficult, 2 Difficult), 5 the zone's last waypoint index or
    /// -1 where no zone reaches, 6 set to 1 for groundless vertical checks, 7 BackOnTrackValue.
    /// </summary>
    public float[,,] DeathSplinesData;
    /// <summary>
    /// Replay camera per waypoint, or null where the marker sets none.
    /// </summary>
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
        int i;
        // Children are matched by exact name, and if two share a name the later one wins; a
        // missing WayPointsCntr leaves the field null, so the count line below throws.
        for (i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child.name == "WayPointsAI")
                WayPointsAI = child;
            if (child.name == "WayPointsOT_R")
                WayPointsOT_R = child;
            if (child.name == "WayPointsOT_L")
                WayPointsOT_L = child;
            if (child.name == "WayPointsCntr")
                WayPointsCntr = child;
        }
        WayPointCount = WayPointsCntr.transform.childCount;
        LastWayPoint = WayPointCount - 1;
        DeathSplines = new Vector3[WayPointCount, 2];
        DeathSplinesRot = new float[WayPointCount, 2];
        DeathSplinesData = new float[WayPointCount, 2, 8];
        // Slot 5 holds -1 for a waypoint side that no death zone reaches; BuildDeathCheck
        // overwrites it only for covered indexes, so this has to run first.
        for (i = 0; i < WayPointCount; i++)
        {
            DeathSplinesData[i, 0, 5] = -1;
            DeathSplinesData[i, 1, 5] = -1;
        }

        BuildDeathCheck(WayPointsCntr);
        // NitroDataAI is allocated before BuildCenterData because that method writes its first
        // four columns while it builds the centre table.
        NitroDataAI = new bool[WayPointCount, 8];
        CenterData = BuildCenterData(WayPointsCntr);
        // VectorData, RotationData, SpeedData and ReplayCameras are filled in place by their
        // builders, so each array has to exist before its builder runs.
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
        // Start runs after this object's Awake, so the tables already hold the marker data;
        // Destroy takes effect at the end of the frame.
        Destroy(WayPointsCntr);
        // The AI and side lines stay in the scene only while GlobalSettings.Record_AI is set.
        if (!GlobalSettings.Record_AI)
        {
            Destroy(WayPointsAI);
            Destroy(WayPointsOT_L);
            Destroy(WayPointsOT_R);
        }
    }

    /// <summary>
    /// Copies each sorted marker's ReplayCamera into ReplayCameras at the same index. Every marker
    /// needs a WayPointData component, and the container must have no more children than
    /// WayPointCount, or the write goes past the array.
    /// </summary>
    public virtual void BuildReplayCameras(GameObject WayPoints)
    {
        WayPointData wayPointData = null;
        int count = WayPoints.transform.childCount;
        GameObject[] markers = new GameObject[count];
        if (count > 0)
        {
            int i;
            for (i = 0; i < count; i++)
                markers[i] = WayPoints.transform.GetChild(i).gameObject;
            markers = (GameObject[]) GlobalFunctions.sortArray(new Array(markers), true).ToBuiltin(typeof(GameObject));
            for (i = 0; i < count; i++)
            {
                wayPointData = (WayPointData) markers[i].transform.GetComponent(typeof(WayPointData));
                if (wayPointData.ReplayCamera != null)
                    ReplayCameras[i] = wayPointData.ReplayCamera;
                else
                    ReplayCameras[i] = null;
            }
        }
    }

    /// <summary>
    /// Returns each sorted marker's world position on the ground plane as (x, z), dropping height,
    /// so a marker at (12, 3, -40) becomes (12, -40); an empty container gives an empty array.
    /// </summary>
    public virtual Vector2[] BuildVectorSubData(GameObject WayPoints)
    {
        WayPointData wayPointData = null;
        int count = WayPoints.transform.childCount;
        GameObject[] markers = new GameObject[count];
        Vector2[] positions = new Vector2[count];
        if (count > 0)
        {
            int i;
            for (i = 0; i < count; i++)
                markers[i] = WayPoints.transform.GetChild(i).gameObject;
            markers = (GameObject[]) GlobalFunctions.sortArray(new Array(markers), true).ToBuiltin(typeof(GameObject));
            for (i = 0; i < count; i++)
            {
                wayPointData = (WayPointData) markers[i].transform.GetComponent(typeof(WayPointData));
                positions[i] = new Vector2(markers[i].transform.position.x, markers[i].transform.position.z);
            }
        }
        return positions;
    }

    /// <summary>
    /// Walks the sorted centre markers. A marker's child named WayPointsD_L or WayPointsD_R is a
    /// death zone, and that zone's own children are its points. The points go onto consecutive
    /// waypoints starting at the marker's index, side 0 for left and side 1 for right, and are
    /// taken in child order, not sorted. Where zones overlap, a zone on a later marker overwrites
    /// the earlier values for the same index and side.
    /// </summary>
    public virtual void BuildDeathCheck(GameObject WayPoints)
    {
        int count = WayPoints.transform.childCount;
        GameObject[] markers = new GameObject[count];
        if (count > 0)
        {
            int i;
            for (i = 0; i < count; i++)
                markers[i] = WayPoints.transform.GetChild(i).gameObject;
            // Every builder sorts its children the same way, so an index refers to the same
            // waypoint in every table.
            markers = (GameObject[]) GlobalFunctions.sortArray(new Array(markers), true).ToBuiltin(typeof(GameObject));
            for (i = 0; i < count; i++)
            {
                GameObject WayPointsNode = markers[i];
                int childCount = WayPointsNode.transform.childCount;
                if (childCount > 0)
                {
                    int j;
                    for (j = 0; j < childCount; j++)
                    {
                        GameObject zone = WayPointsNode.transform.GetChild(j).gameObject;
                        DeathSplineSettings DSS = null;
                        int k;
                        if (zone.name == "WayPointsD_L")
                        {
                            // The zone must carry a DeathSplineSettings component, and its
                            // settings are copied into every point of the zone.
                            DSS = (DeathSplineSettings) zone.transform.GetComponent(typeof(DeathSplineSettings));
                            int lastFit = 0;
                            int zoneLength = zone.transform.childCount;
                            for (k = 0; k < zoneLength; k++)
                            {
                                int index;
                                // Zones can run past the last waypoint and wrap to the start.
                                // lastFit holds the last k that still fit, so the first overflow
                                // lands on 0. With count 10, i 8 and zoneLength 4, k 0..3 map to 8,
                                // 9, 0, 1.
                                if (i + k < count)
                                {
                                    index = i + k;
                                    lastFit = k;
                                }
                                else
                                    index = k - lastFit - 1;
                                DeathSplines[index, 0] = zone.transform.GetChild(k).transform.position;
                                DeathSplinesRot[index, 0] = zone.transform.GetChild(k).transform.eulerAngles.y;
                                DeathSplinesData[index, 0, 0] = DSS.DeathDistance;
                                DeathSplinesData[index, 0, 1] = DSS.DeathTime;
                                // The enum settings are stored as float codes because the data
                                // table is float.
                                float code = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Vertical)
                                    code = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Horizontal)
                                    code = 1f;
                                if (DSS.CheckDirection == CheckDir.Both)
                                    code = 2f;
                                DeathSplinesData[index, 0, 2] = code;
                                if (DSS.Method == method.UseDistance)
                                    code = 0.0f;
                                if (DSS.Method == method.UseTimer)
                                    code = 1f;
                                DeathSplinesData[index, 0, 3] = code;
                                if (DSS.ActiveOn == activeOn.Easy_Medium_Difficult)
                                    code = 0.0f;
                                if (DSS.ActiveOn == activeOn.Medium_Difficult)
                                    code = 1f;
                                if (DSS.ActiveOn == activeOn.Difficult)
                                    code = 2f;
                                DeathSplinesData[index, 0, 4] = code;
                                // Slot 5 is the zone's last waypoint index, computed without
                                // wrapping, so with count 10, i 8 and zoneLength 4 it is 11 while
                                // the points land on 8, 9, 0 and 1.
                                DeathSplinesData[index, 0, 5] = i + zoneLength - 1;
                                // Slot 6 is only ever set to 1 here and never cleared, so it stays
                                // 0 from allocation unless a zone marks it.
                                if (DSS.IsGroundLess && DSS.CheckDirection == CheckDir.Vertical)
                                    DeathSplinesData[index, 0, 6] = 1f;
                                DeathSplinesData[index, 0, 7] = DSS.BackOnTrackValue;
                            }
                        }
                        // Right-side zones take the same steps as left ones but write side 1.
                        if (zone.name == "WayPointsD_R")
                        {
                            DSS = (DeathSplineSettings) zone.transform.GetComponent(typeof(DeathSplineSettings));
                            int lastFit = 0;
                            int zoneLength = zone.transform.childCount;
                            for (k = 0; k < zoneLength; k++)
                            {
                                int index;
                                if (i + k < count)
                                {
                                    index = i + k;
                                    lastFit = k;
                                }
                                else
                                    index = k - lastFit - 1;
                                DeathSplines[index, 1] = zone.transform.GetChild(k).transform.position;
                                DeathSplinesRot[index, 1] = zone.transform.GetChild(k).transform.eulerAngles.y;
                                DeathSplinesData[index, 1, 0] = DSS.DeathDistance;
                                DeathSplinesData[index, 1, 1] = DSS.DeathTime;
                                float code = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Vertical)
                                    code = 0.0f;
                                if (DSS.CheckDirection == CheckDir.Horizontal)
                                    code = 1f;
                                if (DSS.CheckDirection == CheckDir.Both)
                                    code = 2f;
                                DeathSplinesData[index, 1, 2] = code;
                                if (DSS.Method == method.UseDistance)
                                    code = 0.0f;
                                if (DSS.Method == method.UseTimer)
                                    code = 1f;
                                DeathSplinesData[index, 1, 3] = code;
                                if (DSS.ActiveOn == activeOn.Easy_Medium_Difficult)
                                    code = 0.0f;
                                if (DSS.ActiveOn == activeOn.Medium_Difficult)
                                    code = 1f;
                                if (DSS.ActiveOn == activeOn.Difficult)
                                    code = 2f;
                                DeathSplinesData[index, 1, 4] = code;
                                DeathSplinesData[index, 1, 5] = i + zoneLength - 1;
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

    /// <summary>
    /// Builds each line's positions separately, each sorted on its own, and pairs them by index
    /// into the four VectorData columns. The loop runs over the AI container's count, so the other
    /// three containers each need at least that many children and WayPointCount must be at least
    /// that count, or an index throws.
    /// </summary>
    public virtual void BuildVectorArray(GameObject AI, GameObject OT_R, GameObject OT_L, GameObject Cntr)
    {
        int count = AI.transform.childCount;
        Vector2[] aiPoints = BuildVectorSubData(AI);
        Vector2[] rightPoints = BuildVectorSubData(OT_R);
        Vector2[] leftPoints = BuildVectorSubData(OT_L);
        Vector2[] centrePoints = BuildVectorSubData(Cntr);
        if (count <= 0)
            return;
        int index;
        for (index = 0; index < count; index++)
        {
            VectorData[index, 0] = aiPoints[index];
            VectorData[index, 1] = rightPoints[index];
            VectorData[index, 2] = leftPoints[index];
            VectorData[index, 3] = centrePoints[index];
        }
    }

    /// <summary>
    /// Copies the first 8 entries of each sorted AI marker's AISpeed.Speed into the matching
    /// SpeedData row, so every marker needs that component with at least 8 speeds.
    /// </summary>
    public virtual void BuildSpeedData(GameObject AI)
    {
        int count = AI.transform.childCount;
        GameObject[] markers = new GameObject[count];
        AISpeed aiSpeed = null;
        if (count <= 0)
            return;
        int i;
        for (i = 0; i < count; i++)
            markers[i] = AI.transform.GetChild(i).gameObject;
        markers = (GameObject[]) GlobalFunctions.sortArray(new Array(markers), true).ToBuiltin(typeof(GameObject));
        for (i = 0; i < count; i++)
        {
            aiSpeed = (AISpeed) markers[i].transform.GetComponent(typeof(AISpeed));
            for (int vehicle = 0; vehicle < 8; vehicle++)
                SpeedData[i, vehicle] = aiSpeed.Speed[vehicle];
        }
    }

    /// <summary>
    /// Returns a new table of 10 floats per sorted centre marker, read from its WayPointData. As it
    /// goes, it also fills NitroDataAI columns 0 to 3 at the same index from four per-vehicle
    /// flags, so NitroDataAI must already have at least count rows.
    /// </summary>
    public virtual float[,] BuildCenterData(GameObject WayPoints)
    {
        WayPointData wayPointData = null;
        int count = WayPoints.transform.childCount;
        GameObject[] markers = new GameObject[count];
        float[,] table = new float[count, 10];
        if (count > 0)
        {
            int i;
            for (i = 0; i < count; i++)
                markers[i] = WayPoints.transform.GetChild(i).gameObject;
            markers = (GameObject[]) GlobalFunctions.sortArray(new Array(markers), true).ToBuiltin(typeof(GameObject));
            for (i = 0; i < count; i++)
            {
                wayPointData = (WayPointData) markers[i].transform.GetComponent(typeof(WayPointData));
                // A surface matching none of the tests stays 0, the Tarmak code, and the off-track
                // surface below behaves the same way.
                float trackSurface = 0.0f;
                if (wayPointData.TrackSurfaceID == TrackSurface.Tarmak)
                    trackSurface = 0.0f;
                if (wayPointData.TrackSurfaceID == TrackSurface.SlowRoadSide)
                    trackSurface = 1f;
                if (wayPointData.TrackSurfaceID == TrackSurface.SlidyMudRoad)
                    trackSurface = 2f;
                if (wayPointData.TrackSurfaceID == TrackSurface.MudRoad)
                    trackSurface = 3f;
                if (wayPointData.TrackSurfaceID == TrackSurface.IcyRoad)
                    trackSurface = 4f;
                float offTrackSurface = 0.0f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.Tarmak)
                    offTrackSurface = 0.0f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.SlowRoadSide)
                    offTrackSurface = 1f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.SlidyMudRoad)
                    offTrackSurface = 2f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.MudRoad)
                    offTrackSurface = 3f;
                if (wayPointData.OffTrackSurfaceID == OffTrackSurface.IcyRoad)
                    offTrackSurface = 4f;
                float replayCamera = 0.0f;
                // DontChange maps to -1 so that the four cameras can use 0 to 3 (CameraChoice order).
                if (wayPointData.ReplayCameraID == ReplayCamera.DontChange)
                    replayCamera = -1f;
                if (wayPointData.ReplayCameraID == ReplayCamera.FollowPlayerCamera)
                    replayCamera = 0.0f;
                if (wayPointData.ReplayCameraID == ReplayCamera.BonnetCamera)
                    replayCamera = 1f;
                if (wayPointData.ReplayCameraID == ReplayCamera.WheelLeftCamera)
                    replayCamera = 2f;
                if (wayPointData.ReplayCameraID == ReplayCamera.OverHeadCamera)
                    replayCamera = 3f;
                NitroDataAI[i, 0] = wayPointData.RidgeRanger;
                NitroDataAI[i, 1] = wayPointData.TrailTruck;
                NitroDataAI[i, 2] = wayPointData.Grizzly;
                NitroDataAI[i, 3] = wayPointData.RockRascal;
                // Column layout: 0 SwapEqual, 1 NitroDuration, 2 track surface (0 Tarmak, 1
                // SlowRoadSide, 2 SlidyMudRoad, 3 MudRoad, 4 IcyRoad), 3 RecordAirTime, 4 off-track
                // surface (same codes), 5 RecordBendData, 6 PowerSlide, 7
                // replay camera, 8 and 9 off-track reset left and right.
                table[i, 0] = wayPointData.SwapEqual;
                table[i, 1] = wayPointData.NitroDuration;
                table[i, 2] = trackSurface;
                table[i, 3] = wayPointData.RecordAirTime;
                table[i, 4] = offTrackSurface;
                table[i, 5] = wayPointData.RecordBendData;
                table[i, 6] = wayPointData.PowerSlide;
                table[i, 7] = replayCamera;
                table[i, 8] = wayPointData.OffTrackResetLeft;
                table[i, 9] = wayPointData.OffTrackResetRight;
            }
        }
        return table;
    }

    /// <summary>
    /// Returns each sorted marker's y Euler angle in degrees as Unity reports it, in the 0 to 360
    /// range; an empty container gives an empty array.
    /// </summary>
    public virtual float[] BuildRotSubData(GameObject WayPoints)
    {
        int count = WayPoints.transform.childCount;
        GameObject[] markers = new GameObject[count];
        float[] headings = new float[count];
        if (count > 0)
        {
            int i;
            for (i = 0; i < count; i++)
                markers[i] = WayPoints.transform.GetChild(i).gameObject;
            markers = (GameObject[]) GlobalFunctions.sortArray(new Array(markers), true).ToBuiltin(typeof(GameObject));
            for (i = 0; i < count; i++)
                headings[i] = markers[i].transform.eulerAngles.y;
        }
        return headings;
    }

    /// <summary>
    /// Pairs centre and AI headings by index into RotationData columns 0 and 1. The count comes
    /// from the centre container, so the AI container needs at least as many children.
    /// </summary>
    public virtual void BuildRotArray(GameObject Cntr, GameObject AI)
    {
        int count = Cntr.transform.childCount;
        float[] centreHeadings = BuildRotSubData(Cntr);
        float[] aiHeadings = BuildRotSubData(AI);
        if (count <= 0)
            return;
        for (int index = 0; index < count; index++)
        {
            RotationData[index, 0] = centreHeadings[index];
            RotationData[index, 1] = aiHeadings[index];
        }
    }
}
