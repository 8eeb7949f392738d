/*
 * Holds per-waypoint settings for a track point and edits the scene's route layout around it,
 * running in edit mode as well as in play. Routes are found by the names Route_0 and Route_1 (the
 * second is optional), each with named spline children whose own children are points named by an
 * integer index. Inserting clones scene prefabs into every matching spline at the midpoint between
 * this index and the next, copying settings only to the control clone. Deleting removes same-named
 * points from the splines, then destroys this object; death points are added at midpoints under a
 * given three-level hierarchy.
 */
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

/// <summary>
/// Has the same members, in the same order, as OffTrackSurface; RouteChoice copies the two fields
/// separately.
/// </summary>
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
    /// <summary>
    /// Both sides default to 8.
    /// </summary>
    public float OffTrackResetRight = 8.0f;

    //GENERAL
    public float SwapEqual = 1.0f;

    //WAYPOINT CONTROLLER
    public TrackSurface TrackSurfaceID;
    public OffTrackSurface OffTrackSurfaceID;
    /// <summary>
    /// Both this and PowerSlide default to -1 rather than 0.
    /// </summary>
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

    /// <summary>
    /// Set by RouteChoice to the WayPointData on the newest control clone, then overwritten by the
    /// next control spline.
    /// </summary>
    private WayPointData updateData;
    /// <summary>
    /// Uses the last child named like this object and the last child named one index higher, then
    /// returns the point halfway between them. Example: this object is "4", child "4" is at (0,0,0)
    /// and child "5" is at (10,0,2), which gives (5,0,1). If a name is not found, that end stays at
    /// the zero vector.
    /// </summary>
    public virtual Vector3 GetCoordiates(GameObject spline)
    {
        var nextpoint = new Vector3();
        var thispoint = new Vector3();
        
        var point_id = UnityBuiltins.parseInt(transform.name);

        for (var i = 0; i < spline.transform.childCount; ++i)
        {
            if (spline.transform.GetChild(i).gameObject.name == transform.name)
                thispoint = spline.transform.GetChild(i).transform.position;

            if (spline.transform.GetChild(i).gameObject.name == (point_id + 1).ToString())
                nextpoint = spline.transform.GetChild(i).transform.position;
        }

        return Vector3.Lerp(thispoint, nextpoint, 0.5f);
    }

    /// <summary>
    /// Prefabs are looked up by object name on each call, so PointPrefabAI, PointPrefabCntr and
    /// PointPrefabOT must exist in the scene. Each clone takes this object's name and rotation, so
    /// it shares its index with this point.
    /// </summary>
    public virtual void RouteChoice(GameObject route)
    {
        var prefabAI = GameObject.Find("PointPrefabAI");
        var prefabController = GameObject.Find("PointPrefabCntr");
        var prefabOffTrack = GameObject.Find("PointPrefabOT");

        for (var i = 0; i < route.transform.childCount; ++i)
        {
            var spline = route.transform.GetChild(i).gameObject;
            if (spline.name == "WayPointsAI")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(prefabAI, GetCoordiates(spline), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = spline.transform;
            }
            if (spline.name == "WayPointsCntr")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(prefabController, GetCoordiates(spline), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = spline.transform;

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

            // The left and right off-track splines both use the same prefab; only the midpoint
            // differs, since each spline has its own positions.
            if (spline.name == "WayPointsOT_L")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(prefabOffTrack, GetCoordiates(spline), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = spline.transform;
            }
            if (spline.name == "WayPointsOT_R")
            {
                GameObject newObj;
                newObj = (GameObject)Instantiate(prefabOffTrack, GetCoordiates(spline), transform.rotation);
                newObj.name = transform.name;
                newObj.transform.parent = spline.transform;
            }
        }
    }

    /// <summary>
    /// Route_0 is always used, while Route_1 is used only if it is present.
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

    /// <summary>
    /// The control spline is skipped only in the route whose name matches this object's
    /// grandparent. There the matching control point is left for DeleteWayPoint to destroy as this
    /// object.
    /// </summary>
    public virtual void DeleteRoute(GameObject route)
    {
        for (var i = 0; i < route.transform.childCount; ++i)
        {
            var spline = route.transform.GetChild(i).gameObject;
            if (spline.name == "WayPointsAI")
                WayPointsDel(spline);
            if (spline.name == "WayPointsOT_L")
                WayPointsDel(spline);
            if (spline.name == "WayPointsOT_R")
                WayPointsDel(spline);
            if (route.name != transform.parent.parent.name)
                if (spline.name == "WayPointsCntr")
                    WayPointsDel(spline);
        }
    }

    /// <summary>
    /// When several children share the name, only the last one is destroyed.
    /// </summary>
    public virtual void WayPointsDel(GameObject spline)
    {
        var id = UnityBuiltins.parseInt(transform.name);
        GameObject delWP = null;

        for (var i = 0; i < spline.transform.childCount; ++i)
            if (spline.transform.GetChild(i).gameObject.name == transform.name)
                delWP = spline.transform.GetChild(i).gameObject;
        DestroyImmediate(delWP);
    }

    /// <summary>
    /// Routes are cleared first because DeleteRoute reads this object's name and its parent chain,
    /// which are gone once the object itself is destroyed.
    /// </summary>
    public virtual void DeleteWayPoint()
    {
        var route0 = GameObject.Find("Route_0");
        DeleteRoute(route0);
        GameObject route1 = null;
        route1 = GameObject.Find("Route_1");
        if (route1 != null)
            DeleteRoute(route1);
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Walks controlSpline, then each route, then each spline, then each point. A spline whose last
    /// child has this object's name is skipped because that point has no next point.
    /// </summary>
    public virtual void DeathSplineAdd(GameObject controlSpline)
    {
        GameObject routeWP = null;
        GameObject splineWP = null;
        GameObject deathspline = null;
        var thisPos = new Vector3();
        var nextPos = new Vector3();
        for (var i = 0; i < controlSpline.transform.childCount; ++i)
        {
            routeWP = controlSpline.transform.GetChild(i).gameObject;
            for (var j = 0; j < routeWP.transform.childCount; ++j)
            {
                splineWP = routeWP.transform.GetChild(j).gameObject;
                for (var k = 0; k < splineWP.transform.childCount; ++k)
                    if (splineWP.transform.GetChild(splineWP.transform.childCount - 1).gameObject.name != transform.name)
                    {
                        if (splineWP.transform.GetChild(k).gameObject.name == transform.name)
                        {
                            thisPos = splineWP.transform.GetChild(k).transform.position;
                            print(thisPos);
                        }

                        if (k + 1 < splineWP.transform.childCount)
                            if (splineWP.transform.GetChild(k).gameObject.name == transform.name)
                            {
                                nextPos = splineWP.transform.GetChild(k + 1).transform.position;
                                print(nextPos);
                                print(splineWP.name);
                                // thisPos is set just above from the same k, so the hazard point is
                                // placed halfway between this point and the next one on the same
                                // spline.
                                addDeathPoint(nextPos, thisPos, splineWP);
                            }
                    }
            }
        }
    }

    /// <summary>
    /// Clones the scene object PointDeath at the midpoint. For example, prev (0,0,0) and next
    /// (4,0,0) give (2,0,0). The clone takes this object's name and is parented to the given
    /// spline.
    /// </summary>
    public virtual void addDeathPoint(Vector3 next, Vector3 prev, GameObject deathspine)
    {
        var deathpoint = GameObject.Find("PointDeath");
        GameObject newObject = null;

        newObject = (GameObject)Instantiate(deathpoint, Vector3.Lerp(next, prev, 0.5f), transform.rotation);
        newObject.name = transform.name;
        newObject.transform.parent = deathspine.transform;
    }

    public virtual void Main()
    {
    }
}
