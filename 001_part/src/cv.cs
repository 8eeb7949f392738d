using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cv : MonoBehaviour
{
    private InGameVehicleArray inGameVehicleArray;

    private VehicleController vehicleController;

    private GlobalSettings GlobalSettings;

    private int once;

    private bool getpos;

    [HideInInspector]
    public int PosID;

    [HideInInspector]
    public int playerPos;

    private int playerNo;

    private GameObject PositionDisplay;

    private GameObject PositionDisplayT;

    private UILabel DisplayPos;

    private UILabel DisplayPosT;

    public cv()
    {
        // Set to -1 so the first real position always differs and triggers a label update.
        once = -1;
    }

    public virtual void Awake()
    {
        PositionDisplay = GameObject.Find("HUD_RacePos");
        PositionDisplayT = GameObject.Find("HUD_RacePosT");
    }

    public virtual void Start()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)) != null)
        {
            inGameVehicleArray = ((InGameVehicleArray)UnityEngine.Object.FindObjectOfType(typeof(InGameVehicleArray)));
        }
        playerNo = inGameVehicleArray.ix.length;
        DisplayPos = ((UILabel)PositionDisplay.GetComponent(typeof(UILabel)));
        DisplayPosT = ((UILabel)PositionDisplayT.GetComponent(typeof(UILabel)));
    }

    public virtual void LateUpdate()
    {
        // With fewer than two cars, no ranking is shown and the labels are cleared every frame.
        if (playerNo < 2)
        {
            playerPos = 0;
            DisplayPos.text = String.Empty;
            DisplayPosT.text = String.Empty;
            return;
        }
        for (int num = 0; num < playerNo; num++)
        {
            object obj = inGameVehicleArray.ix[num];
            if (!(obj is GameObject))
            {
                obj = RuntimeServices.Coerce(obj, typeof(GameObject));
            }
            GameObject gameObject = (GameObject)obj;
            if (num == 0)
            {
                // Index 0 is the player, so its rank is also kept in playerPos for the HUD.
                playerPos = ((VehicleController)gameObject.GetComponent(typeof(VehicleController))).RacePos = GetRacePosition(num);
            }
            else
            {
                ((VehicleController)gameObject.GetComponent(typeof(VehicleController))).RacePos = GetRacePosition(num);
            }
        }
        // The label is only rewritten when the rank changes. Before the start it shows "-/-", and
        // once is reset so the real rank appears when the race begins.
        if (playerPos != once)
        {
            // Rank is zero-based, so a playerPos of 0 with 4 cars shows "1/4".
            string text = (playerPos + 1).ToString() + "/" + playerNo.ToString();
            if (!GlobalSettings.StartRace)
            {
                text = "-/-";
                once = -1;
            }
            else
            {
                once = playerPos;
            }
            DisplayPos.text = text;
        }
    }

    /// <summary>
    /// Returns a zero-based rank by counting the cars ahead. A car is ahead if it has more laps; on
    /// equal laps, a higher cdID[2]; and on equal values, a higher dynDist_c. Exact ties count as
    /// neither car ahead, so two cars can share a rank.
    /// </summary>
    public virtual int GetRacePosition(int id)
    {
        object obj = inGameVehicleArray.ix[id];
        if (!(obj is GameObject))
        {
            obj = RuntimeServices.Coerce(obj, typeof(GameObject));
        }
        GameObject gameObject = (GameObject)obj;
        ProcessWayPoint processWayPoint = (ProcessWayPoint)gameObject.GetComponent(typeof(ProcessWayPoint));
        LapManager lapManager = (LapManager)gameObject.GetComponent(typeof(LapManager));
        GameObject gameObject2 = null;
        LapManager lapManager2 = null;
        ProcessWayPoint processWayPoint2 = null;
        int vehicleCount = inGameVehicleArray.ix.length;
        int num = 0;
        for (int i = 0; i < vehicleCount; i++)
        {
            if (i != id)
            {
                object obj2 = inGameVehicleArray.ix[i];
                if (!(obj2 is GameObject))
                {
                    obj2 = RuntimeServices.Coerce(obj2, typeof(GameObject));
                }
                gameObject2 = (GameObject)obj2;
                processWayPoint2 = (ProcessWayPoint)gameObject2.GetComponent(typeof(ProcessWayPoint));
                lapManager2 = (LapManager)gameObject2.GetComponent(typeof(LapManager));
                if (lapManager.CurrentLap < lapManager2.CurrentLap)
                {
                    num++;
                }
                else if (lapManager.CurrentLap == lapManager2.CurrentLap && processWayPoint.cdID[2] < processWayPoint2.cdID[2])
                {
                    num++;
                }
                else if (lapManager.CurrentLap == lapManager2.CurrentLap && processWayPoint.cdID[2] == processWayPoint2.cdID[2] && processWayPoint.dynDist_c < processWayPoint2.dynDist_c)
                {
                    num++;
                }
            }
        }
        PosID = id;
        return num;
    }
}
