using System;
using UnityEngine;

/// <summary>
/// The reset prompt on "Reset_Vehicle": VehicleController writes the reason and the countdown.
/// </summary>
[Serializable]
public class ResetVehicle : MonoBehaviour
{
	public UILabel uiReason;
	public UILabel uiCount;
}
