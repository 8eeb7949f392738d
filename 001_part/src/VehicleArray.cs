using System;
using UnityEngine;

/// <summary>
/// The showroom's vehicle prefabs: SetSelectVehicle puts js[VehicleChoice] on the turning stand.
/// </summary>
[Serializable]
public class VehicleArray : MonoBehaviour
{
	// One prefab per vehicle, indexed by VehicleChoice.
	public GameObject[] js;
}
