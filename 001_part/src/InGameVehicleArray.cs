// Behaviour (building the grid of cars, setting vehicleID/PlayerID/PlayerCar) comes with the race scene issue.
using System;
using UnityEngine;

/// <summary>
/// The race cars of the scene. ix[0] is the player car (root object "0"); it must be filled by
/// Awake, because every consumer reads it in Start.
/// </summary>
[Serializable]
public class InGameVehicleArray : MonoBehaviour
{
	public UnityScript.Lang.Array ix = new UnityScript.Lang.Array();
}
