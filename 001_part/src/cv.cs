/*
 * Ranks every vehicle each frame and shows the player's rank on a HUD label. Awake finds the two
 * HUD objects by name, and Start reads the vehicle count and their UILabels. LateUpdate calls
 * GetRacePosition for each vehicle and stores the result in that vehicle's
 * VehicleController.RacePos. Entry 0 is the player, and its rank is also kept in playerPos. Ranks
 * are zero-based counts of cars ahead.
 */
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

    private int shownPos;

    private bool getpos;

    [HideInInspector]
    public int PosID;

    [HideInInspector]
    public int playerPos;

    private int carCount;

    private GameObject PositionDisplay;

    private GameObject PositionDisplayT;

    private UILabel DisplayPos;

    private UILabel DisplayPosT;

    public cv()
    {
        // -1 matches no rank, so the first LateUpdate with two or more cars always writes the
        // label.
        shownPos = -1;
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
        // Read once here; it bounds the loop in LateUpdate and the text shown after the slash.
        carCount = inGameVehicleArray.Vehicles.length;
        DisplayPos = ((UILabel)PositionDisplay.GetComponent(typeof(UILabel)));
        DisplayPosT = ((UILabel)PositionDisplayT.GetComponent(typeof(UILabel)));
    }

    public virtual void LateUpdate()
    {
        // With fewer than two vehicles nothing is ranked, and both labels are cleared every frame.
        if (carCount < 2)
        {
            playerPos = 0;
            DisplayPos.text = String.Empty;
            DisplayPosT.text = String.Empty;
            return;
        }
        for (int i = 0; i < carCount; i++)
        {
            object entry = inGameVehicleArray.Vehicles[i];
            if (!(entry is GameObject))
            {
                entry = RuntimeServices.Coerce(entry, typeof(GameObject));
            }
            GameObject vehicle = (GameObject)entry;
            if (i == 0)
            {
                playerPos = ((VehicleController)vehicle.GetComponent(typeof(VehicleController))).RacePos = GetRacePosition(i);
            }
            else
            {
                ((VehicleController)vehicle.GetComponent(typeof(VehicleController))).RacePos = GetRacePosition(i);
            }
        }
        // The label is only rewritten when the rank changes. Before the start it shows "-/-", and
        // shownPos is reset so the real rank appears when the race begins.
        if (playerPos != shownPos)
        {
            // Shown one-based: playerPos 2 of 6 cars reads "3/6".
            string posText = (playerPos + 1).ToString() + "/" + carCount.ToString();
            if (!GlobalSettings.StartRace)
            {
                posText = "-/-";
                shownPos = -1;
            }
            else
            {
                shownPos = playerPos;
            }
            DisplayPos.text = posText;
        }
    }

    /// <summary>
    /// Returns how many other vehicles are ahead of vehicle id, so 0 means leading. A car is ahead
    /// if it is on a higher lap. On the same lap it is ahead if it has a higher cdID[2]. With both
    /// equal it is ahead if it has a larger dynDist_c. Cars tied on all three don't count each
    /// other, so they share a rank. PosID is overwritten on every call and ends up holding the last
    /// index ranked.
    /// </summary>
    public virtual int GetRacePosition(int id)
    {
        object entry = inGameVehicleArray.Vehicles[id];
        if (!(entry is GameObject))
        {
            entry = RuntimeServices.Coerce(entry, typeof(GameObject));
        }
        GameObject vehicle = (GameObject)entry;
        ProcessWayPoint processWayPoint = (ProcessWayPoint)vehicle.GetComponent(typeof(ProcessWayPoint));
        LapManager lapManager = (LapManager)vehicle.GetComponent(typeof(LapManager));
        GameObject otherVehicle = null;
        LapManager otherLapManager = null;
        ProcessWayPoint otherWayPoint = null;
        int vehicleCount = inGameVehicleArray.Vehicles.length;
        int carsAhead = 0;
        for (int i = 0; i < vehicleCount; i++)
        {
            if (i != id)
            {
                object otherEntry = inGameVehicleArray.Vehicles[i];
                if (!(otherEntry is GameObject))
                {
                    otherEntry = RuntimeServices.Coerce(otherEntry, typeof(GameObject));
                }
                otherVehicle = (GameObject)otherEntry;
                otherWayPoint = (ProcessWayPoint)otherVehicle.GetComponent(typeof(ProcessWayPoint));
                otherLapManager = (LapManager)otherVehicle.GetComponent(typeof(LapManager));
                if (lapManager.CurrentLap < otherLapManager.CurrentLap)
                {
                    carsAhead++;
                }
                else if (lapManager.CurrentLap == otherLapManager.CurrentLap && processWayPoint.cdID[2] < otherWayPoint.cdID[2])
                {
                    carsAhead++;
                }
                else if (lapManager.CurrentLap == otherLapManager.CurrentLap && processWayPoint.cdID[2] == otherWayPoint.cdID[2] && processWayPoint.dynDist_c < otherWayPoint.dynDist_c)
                {
                    carsAhead++;
                }
            }
        }
        PosID = id;
        return carsAhead;
    }
}
