using System;
using UnityEngine;

/// <summary>
/// The reset prompt on "Reset_Vehicle": VehicleController writes the reason and the countdown into
/// its labels (children "Reason" and "Count" unless set in the inspector). The prompt is a button
/// (VehicleController turns its collider off while it fades out): a touch puts the car back at once.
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

	public virtual void OnPress(bool isDown)
	{
		if (!isDown || GlobalSettings.isPaused)
			return;
		InGameVehicleArray cars = (InGameVehicleArray)FindObjectOfType(typeof(InGameVehicleArray));
		((VehicleController)((GameObject)cars.ix[0]).GetComponent(typeof(VehicleController))).ResetCar = true;
	}
}
