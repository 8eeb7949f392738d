using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public enum OffTrackSurface
{
    Tarmak,
    SlowRoadSide,
    SlidyMudRoad,
    MudRoad,
    IcyRoad
}

[Serializable]
public enum ReplayCamera
{
    DontChange,
    FollowPlayerCamera,
    BonnetCamera,
    WheelLeftCamera,
    OverHeadCamera
}

[Serializable]
public enum TrackSurface
{
    Tarmak,
    SlowRoadSide,
    SlidyMudRoad,
    MudRoad,
    IcyRoad
}

[ExecuteInEditMode()]
[Serializable]
public class WayPointData : MonoBehaviour
{
    //OFF TRACK
    public float OffTrackResetLeft = 8.0f;
    public float OffTrackResetRight = 8.0f;

    //GENERAL
    public float SwapEqual = 1.0f;

    //WAYPOINT CONTROLLER
    public TrackSurface TrackSurfaceID;
    public OffTrackSurface OffTrackSurfaceID;
    public float RecordBendData = -1.0f;

    public float PowerSlide = -1.0f;
    public float RecordAirTime = 0;

    //REPLAY CONTROLLER
    public ReplayCamera ReplayCameraID;
    public Camera ReplayCamera;
    public float NitroDuration = 0;

    //FX ENABLE
    public bool RidgeRanger;
    public bool TrailTruck;
    public bool Grizzly;
    public bool RockRascal;

    private WayPointData updateData;
    public virtual Vector3 GetCoordiates(GameObject obj)
    {
        var nextpoint = new Vector3();
        var lastpoint = new Vector3();
        
        // Waypoints are numbered by name, so the point after "7" is the sibling named "8"; a
        // non-numeric name breaks this lookup.
        var point_id = UnityBuiltins.parseInt(transform.name);

        for (var i = 0; i < obj.transform.childCount; ++i)
        {
            if (obj.transform.GetChild(i).gameObject.name == transform.name)
                lastpoint = obj.transform.GetChild(i).transform.position;

            if (obj.transform.GetChild(i).gameObject.name == (point_id + 1).ToString())
                nextpoint = obj.transform.GetChild(i).transform.position;
        }

        // Midpoint between this point and the next: positions (0,0,0) and (10,0,4) give (5,0,2). A
        // point with no match keeps the zero vector, so a missing neighbour pulls the result
        // halfway toward the world origin.
        return Vector3.Lerp(lastpoint, nextpoint, 0.5f);
    }

    /// <summary>
    /// For each list in the route, a copy of the matching prefab is placed midway to the next
    /// numbered point and given this point's name, so the new point shares its number.
    /// </summary>
    public virtual void RouteChoice(GameObject route)
    {
        var prefabAI = GameObject.Find("PointPrefabAI");
        var prefabController = GameObject.Find("PointPrefabCntr");
        var offTrack = GameObject.Find("PointPrefabOT");

        for (var i = 0; i < route.transform.childCount; ++i)
        {
            var obj = route.transform.GetChild(i).gameObject;
            if (obj.name == "WayPointsAI")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(prefabAI, GetCoordiates(obj), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = obj.transform;
            }
            if (obj.name == "WayPointsCntr")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(prefabController, GetCoordiates(obj), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = obj.transform;

                // Only the control point receives the surface, bend, slide, air-time, nitro and
                // effect settings; AI and off-track points keep the prefab defaults. The replay
                // camera is not copied.
                updateData = (WayPointData)newObj.GetComponent(typeof(WayPointData));

                updateData.TrackSurfaceID = TrackSurfaceID;
                updateData.OffTrackSurfaceID = OffTrackSurfaceID;
                updateData.RecordBendData = RecordBendData;
                updateData.PowerSlide = PowerSlide;
                updateData.RecordAirTime = RecordAirTime;
                updateData.NitroDuration = NitroDuration;

                updateData.RidgeRanger = RidgeRanger;
                updateData.TrailTruck = TrailTruck;
                updateData.Grizzly = Grizzly;
                updateData.RockRascal = RockRascal;

                updateData.SwapEqual = SwapEqual;
            }

            if (obj.name == "WayPointsOT_L")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(offTrack, GetCoordiates(obj), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = obj.transform;
            }
            if (obj.name == "WayPointsOT_R")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(offTrack, GetCoordiates(obj), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = obj.transform;
            }
        }
    }

    /// <summary>
    /// Route_0 is always processed, while Route_1 is processed only when it exists.
    /// </summary>
    public virtual void InsertWayPoint()
    {
        var route0 = GameObject.Find("Route_0");
        RouteChoice(route0);
        GameObject route1 = null;
        route1 = GameObject.Find("Route_1");
        if (route1 != null)
            RouteChoice(route1);
    }

    public virtual void DeleteRoute(GameObject route)
    {
        for (var i = 0; i < route.transform.childCount; ++i)
        {
            var obj = route.transform.GetChild(i).gameObject;
            if (obj.name == "WayPointsAI")
                WayPointsDel(obj);
            if (obj.name == "WayPointsOT_L")
                WayPointsDel(obj);
            if (obj.name == "WayPointsOT_R")
                WayPointsDel(obj);
            // The route that holds this waypoint keeps its own control point, because that control
            // point is this object and DeleteWayPoint destroys it separately; other routes lose
            // their matching control point.
            if (route.name != transform.parent.parent.name)
                if (obj.name == "WayPointsCntr")
                    WayPointsDel(obj);
        }
    }

    public virtual void WayPointsDel(GameObject obj)
    {
        // Only the name is matched; if several children share this name, only the last one found
        // is destroyed, and if none match, DestroyImmediate receives null.
        var id = UnityBuiltins.parseInt(transform.name);
        GameObject delWP = null;

        for (var i = 0; i < obj.transform.childCount; ++i)
            if (obj.transform.GetChild(i).gameObject.name == transform.name)
                delWP = obj.transform.GetChild(i).gameObject;
        DestroyImmediate(delWP);
    }

    /// <summary>
    /// Matching points in every route are removed before this object, since the lookups depend on
    /// this object's name and transform.
    /// </summary>
    public virtual void DeleteWayPoint()
    {
        var route0 = GameObject.Find("Route_0");
        DeleteRoute(route0);
        GameObject route1 = null;
        route1 = GameObject.Find("Route_1");
        if (route1 != null)
            DeleteRoute(route1);
        // DestroyImmediate runs because this is an editor helper.
        DestroyImmediate(gameObject);
    }

    public virtual void DeathSplineAdd(GameObject obj)
    {
        GameObject routeWP = null;
        GameObject splineWP = null;
        GameObject deathspline = null;
        var pos1 = new Vector3();
        var pos2 = new Vector3();
        for (var i = 0; i < obj.transform.childCount; ++i)
        {
            routeWP = obj.transform.GetChild(i).gameObject;
            for (var j = 0; j < routeWP.transform.childCount; ++j)
            {
                splineWP = routeWP.transform.GetChild(j).gameObject;
                for (var k = 0; k < splineWP.transform.childCount; ++k)
                    if (splineWP.transform.GetChild(splineWP.transform.childCount - 1).gameObject.name != transform.name)
                    {
                        if (splineWP.transform.GetChild(k).gameObject.name == transform.name)
                        {
                            pos1 = splineWP.transform.GetChild(k).transform.position;
                            print(pos1);
                        }

                        // The bound check keeps GetChild(k + 1) inside the child list.
                        if (k + 1 < splineWP.transform.childCount)
                            if (splineWP.transform.GetChild(k).gameObject.name == transform.name)
                            {
                                pos2 = splineWP.transform.GetChild(k + 1).transform.position;
                                print(pos2);
                                print(splineWP.name);
                                // pos1 is set just above from the same k, so the hazard point is
                                // placed halfway between this point and the next one on the same
                                // spline.
                                addDeathPoint(pos2, pos1, splineWP);
                            }
                    }
            }
        }
    }

    public virtual void addDeathPoint(Vector3 next, Vector3 prev, GameObject deathspine)
    {
        var deathpoint = GameObject.Find("PointDeath");
        GameObject newObject = null;

        // The hazard copy takes this point's name and rotation and is parented to the spline it
        // came from.
        newObject = (GameObject)Instantiate(deathpoint, Vector3.Lerp(next, prev, 0.5f), transform.rotation);
        newObject.name = transform.name;
        newObject.transform.parent = deathspine.transform;
    }

    public virtual void Main()
    {
    }
}
