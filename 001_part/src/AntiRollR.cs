using System;
using UnityEngine;

/// <summary>Rear axle (wheel colliders 2 left, 3 right): grounded while both rear wheels touch; spins
/// the rear wheel meshes.</summary>
[Serializable]
public class AntiRollR : MonoBehaviour
{
	public bool isGrounded = true;

	private VehicleController vehicleController;
	private float rotation;

	public virtual void Start()
	{
		vehicleController = (VehicleController)GetComponent(typeof(VehicleController));
	}

	public virtual void LateUpdate()
	{
		isGrounded = AntiRollF.Axle(vehicleController, 2, 0, ref rotation);
	}
}
