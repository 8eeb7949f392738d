// Behaviour (the showroom's vehicle prefabs) comes with the garage issue.
using System;
using UnityEngine;

[Serializable]
public class VehicleArray : MonoBehaviour
{
	// One prefab per vehicle, indexed by VehicleChoice.
	public GameObject[] js;
}
