// Behaviour (skid detection and skid marks) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class WheelSkidmarks : MonoBehaviour
{
	public bool SideSlip;
}
