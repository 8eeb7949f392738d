/*
 * Sets up the vehicle-selection panel and shows a spinning preview of the chosen vehicle. Start
 * fetches components, builds three radio arrays and hides the panel. While the panel is active,
 * Update turns VehicleParent and swaps its child model whenever GlobalSettings.VehicleChoice
 * differs from shownVehicle.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetSelectVehicle : MonoBehaviour
{
	private GlobalSettings globalSettings;
	private GlobalFunctions GlobalFunctions;
	private VehicleArray vehicleArray;
	private SkinManager skinManager;
	
	public GameObject Slider;
	[HideInInspector]
	public UISlider uiSlider;
	public GameObject VehicleParent;
	public GameObject vehicleArrayInst;
	[HideInInspector]
	public GameObject GUIVehicle;
	[HideInInspector]
	public Transform LastButton;
	[HideInInspector]
	public Transform SkinLastButton;
	
	/// <summary>
	/// Starts at -1, so the first Update spawns a model unless VehicleChoice is itself -1.
	/// </summary>
	private int shownVehicle = (-1);

	public virtual void  Start ()
	{
		if (GlobalSettings.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)GlobalSettings.FindObjectOfType(typeof(GlobalSettings));
		}
		vehicleArray = (VehicleArray)vehicleArrayInst.GetComponent(typeof(VehicleArray));
		uiSlider = (UISlider)Slider.GetComponent(typeof(UISlider));
		global::GlobalFunctions.BuildRadioArray(globalSettings.VehicleComponents, gameObject.transform, "Vehicle");
		global::GlobalFunctions.BuildRadioArray(globalSettings.SkinComponents, gameObject.transform, "Skin");
		global::GlobalFunctions.BuildRadioArray(globalSettings.UGToggleComponents, gameObject.transform, "UGToggle");
		gameObject.SetActive(false);
	}
	
	public virtual void  Update ()
	{
		// Turns 17 degrees per second about the local up axis, which is about 0.28 degrees per
		// frame at 60 fps.
		VehicleParent.transform.Rotate(Vector3.up * Time.deltaTime * 17);
		if (GlobalSettings.VehicleChoice != shownVehicle)
		{
			if (VehicleParent.transform.childCount > 0)
			{
				// Only the first child is removed, and Destroy takes effect at the end of the
				// frame.
				UnityEngine.Object.Destroy(VehicleParent.transform.GetChild(0).gameObject);
			}
			GUIVehicle = (GameObject)UnityEngine.Object.Instantiate(vehicleArray.js[GlobalSettings.VehicleChoice], VehicleParent.transform.position, VehicleParent.transform.rotation);
			GUIVehicle.gameObject.transform.parent = VehicleParent.transform;
			// Zeroes the offset so the model sits exactly on VehicleParent.
			GUIVehicle.transform.localPosition = new Vector3(0, 0, 0);
			
			shownVehicle = GlobalSettings.VehicleChoice;
		}
	}
	
	public virtual void  Main ()
	{
		
	}
}
