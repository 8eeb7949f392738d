using System;
using UnityEngine;

/// <summary>
/// Sits on the showroom stand and shows or hides the upgrade parts of the car on it, from the
/// chosen vehicle's UpgradeStatus[id][2] (on flag): each part has a stock look "<part>_0" and an
/// upgraded look "<part>_1" somewhere below the car (the tyres on every wheel).
/// </summary>
[Serializable]
public class UpgradeVisual : MonoBehaviour
{
	private Transform dressed;

	public virtual void Update()
	{
		// A car newly put on the stand is dressed for the chosen vehicle once.
		Transform car = Car(transform);
		if (car != null && car != dressed)
		{
			SuspensionSetPlayer();
			TyresSetPlayer();
			NitroSetPlayer();
			SuperChargerSetPlayer();
			dressed = car;
		}
	}

	public virtual void SuspensionSetPlayer()
	{
		Set(0, "Suspension");
	}

	public virtual void TyresSetPlayer()
	{
		Set(2, "Tyres");
	}

	public virtual void NitroSetPlayer()
	{
		Set(3, "Nitro");
	}

	public virtual void SuperChargerSetPlayer()
	{
		Set(4, "SuperCharger");
	}

	/// <summary>
	/// The newest car on the stand: a replaced car stays its first child until the end of the frame.
	/// </summary>
	public static Transform Car(Transform stand)
	{
		return stand.childCount > 0 ? stand.GetChild(stand.childCount - 1) : null;
	}

	private void Set(int id, string part)
	{
		Transform car = Car(transform);
		if (car != null)
			Show(car, part, GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][id][2] != 0);
	}

	private static void Show(Transform parent, string part, bool on)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == part + "_0" || child.name == part + "_1")
				child.gameObject.SetActive(on == (child.name == part + "_1"));
			Show(child, part, on);
		}
	}
}
