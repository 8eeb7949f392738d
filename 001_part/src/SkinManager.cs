using System;
using UnityEngine;

/// <summary>
/// Sits on the showroom stand and puts the chosen skin on the car shown there: the material of
/// its "Body" becomes the skin "<vehicle>_<skin>", the name the menu's icons use.
/// </summary>
[Serializable]
public class SkinManager : MonoBehaviour
{
	private Transform dressed;
	private int skin = -1;

	public virtual void Update()
	{
		Transform car = UpgradeVisual.Car(transform);
		if (car == null || (car == dressed && skin == GlobalSettings.SkinChoice))
			return;
		Transform body = GlobalFunctions.FindTransform(car, "Body");
		if (body != null && body.renderer != null)
			body.renderer.material.name = GlobalSettings.VehicleChoice + "_" + GlobalSettings.SkinChoice;
		dressed = car;
		skin = GlobalSettings.SkinChoice;
	}
}
