/*
 * Works as a pickup sensor that rides along with the player's vehicle and applies star and repair
 * pickups that enter its trigger. Start finds the player in entry 0 of the vehicle array, its
 * VehicleController and the ExtraPoints counter, then fits the BoxCollider to the vehicle's
 * height. Update keeps the sensor on the car, raised by CarTrackZH and turned with it.
 * OnTriggerEnter reads the pickup components from the collider that entered.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GetCollectabels : MonoBehaviour
{
    private VehicleController vehicleController;

    private InGameVehicleArray inGameVehicleArray;

    private ExtraPoints extraPoints;

    private CollectPoints collectPoints;

    private CollectStars collectStars;

    private CollectRepair collectRepair;

    private GameObject Player_0;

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
            vehicleController = ((VehicleController)Player_0.transform.GetComponent(typeof(VehicleController)));
        }
        if (UnityEngine.Object.FindObjectOfType(typeof(ExtraPoints)) != null)
        {
            extraPoints = ((ExtraPoints)UnityEngine.Object.FindObjectOfType(typeof(ExtraPoints)));
        }
        base.audio.volume = GlobalSettings.SFX;
        float colliderHeight = 0f;
        // The height is taken from the mesh of a child that has children of its own, plus 0.2. If
        // several children qualify the last one wins, and if none do the height stays 0. The box
        // is always 3 wide and 1 deep.
        for (int i = 0; i < Player_0.transform.childCount; i++)
        {
            GameObject child = Player_0.transform.GetChild(i).gameObject;
            if (child.transform.childCount > 0)
            {
                colliderHeight = ((MeshFilter)child.GetComponent(typeof(MeshFilter))).mesh.bounds.size.y + 0.2f;
            }
        }
        ((BoxCollider)transform.GetComponent(typeof(BoxCollider))).size = new Vector3(3f, colliderHeight, 1f);
    }

    public virtual void Update()
    {
        transform.position = new Vector3(Player_0.transform.position.x, Player_0.transform.position.y + vehicleController.CarTrackZH, Player_0.transform.position.z);
        transform.rotation = Player_0.transform.rotation;
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        base.audio.volume = GlobalSettings.SFX;
        bool applyPickup = false;
        // Pickups count while racing, or in a replay even after the finish. After the finish
        // outside a replay they still vanish and play the sound but change no values.
        if (!GlobalSettings.FinishRace || GlobalSettings.Replay)
        {
            applyPickup = true;
        }
        collectPoints = null;
        collectRepair = null;
        collectStars = null;
        // Each component is looked up on its own, so one collider that carries both a star and a
        // repair runs both branches.
        collectPoints = ((CollectPoints)collider.transform.GetComponent(typeof(CollectPoints)));
        collectRepair = ((CollectRepair)collider.transform.GetComponent(typeof(CollectRepair)));
        collectStars = ((CollectStars)collider.transform.GetComponent(typeof(CollectStars)));
        if (collectStars != null)
        {
            if (applyPickup)
            {
                extraPoints.CollectedStarsTemp = extraPoints.CollectedStarsTemp + 1;
                extraPoints.CollectedStars = extraPoints.CollectedStars + 1;
                // The balance is recomputed from the totals: 12 collected and 5 spent gives 7.
                extraPoints.StarsBalance = extraPoints.CollectedStars - extraPoints.SpentStars;
                collectStars.Collected = 1;
            }
            collider.gameObject.SetActive(false);
            base.audio.Play();
        }
        // Repairs only apply below 85 Damage; at 85 or above the pickup stays where it is.
        // RepairValue is added and capped at 100, so 70 plus 40 gives 100.
        if (collectRepair != null && vehicleController.Damage < 85)
        {
            if (applyPickup)
            {
                vehicleController.Damage = Mathf.Min(vehicleController.Damage + collectRepair.RepairValue, 100f);
            }
            collider.gameObject.SetActive(false);
            base.audio.Play();
        }
    }
}
