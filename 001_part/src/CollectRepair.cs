using System;
using UnityEngine;

/// <summary>
/// Repair pickup: the difficulties it shows on and the health it gives back (capped at 100).
/// </summary>
[Serializable]
public class CollectRepair : MonoBehaviour
{
	public levelOn ActiveOn;
	public float RepairValue;
}
