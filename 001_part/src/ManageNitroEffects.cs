/*
 * Turns the nitro flame objects on while the vehicle controller on this object has nitro on, and
 * off when nitro stops or the vehicle is dead; in GUI mode the flames are hidden and the component
 * removes itself.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class ManageNitroEffects : MonoBehaviour
{
	public GameObject[] NitroFlames;
	private VehicleController vehicleController;

	public virtual void Awake()
	{
		if (GlobalSettings.isGUI)
		{
			for (int i = 0; i < NitroFlames.Length; i++)
			{
				NitroFlames[i].SetActive(false);
			}
			UnityEngine.Object.DestroyImmediate(this);
		}
	}

	public virtual void Start()
	{
		vehicleController = (VehicleController)gameObject.transform.GetComponent(typeof(VehicleController));
		for (int i = 0; i < NitroFlames.Length; i++)
		{
			NitroFlames[i].SetActive(false);
		}
	}

	public virtual void Update()
	{
		int i;
		// The first flame's active state stands for the whole set, because every flame is always
		// switched together.
		if (vehicleController.NitroON && !NitroFlames[0].activeSelf)
		{
			for (i = 0; i < NitroFlames.Length; i++)
			{
				NitroFlames[i].SetActive(true);
			}
		}
		if (!vehicleController.NitroON && NitroFlames[0].activeSelf || vehicleController.isDead)
		{
			for (i = 0; i < NitroFlames.Length; i++)
			{
				NitroFlames[i].SetActive(false);
			}
		}
	}

	public virtual void Main()
	{
	}
}
