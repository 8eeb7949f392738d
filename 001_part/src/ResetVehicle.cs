using System;
using UnityEngine;

/// <summary>
/// The reset prompt on "Reset_Vehicle": VehicleController writes the reason and the countdown into
/// its labels (children "Reason" and "Count" unless set in the inspector).
/// </summary>
[Serializable]
public class ResetVehicle : MonoBehaviour
{
	public UILabel uiReason;
	public UILabel uiCount;

	public virtual void Awake()
	{
		if (!uiReason)
			uiReason = (UILabel)transform.Find("Reason").GetComponent(typeof(UILabel));
		if (!uiCount)
			uiCount = (UILabel)transform.Find("Count").GetComponent(typeof(UILabel));
	}
}
