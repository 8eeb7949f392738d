using System;
using UnityEngine;

/// <summary>
/// Front axle (wheel colliders 0 left, 1 right): grounded while both front wheels touch, and the
/// wheel meshes' spin and steering; RotationL is the left wheel's spin angle (kept for replays).
/// </summary>
[Serializable]
public class AntiRollF : MonoBehaviour
{
	public bool isGrounded = true;
	public float RotationL;

	private VehicleController vehicleController;

	public virtual void Start()
	{
		vehicleController = (VehicleController)GetComponent(typeof(VehicleController));
	}

	public virtual void LateUpdate()
	{
		isGrounded = Axle(vehicleController, 0, vehicleController.steerAngle, ref RotationL);
	}

	/// <summary>Spins the axle by its left wheel collider's rpm (rotation, as replays store it) and turns the
	/// wheel meshes first (left) and first+1 (right) to it and the steer angle; true while both wheels touch the ground.</summary>
	public static bool Axle(VehicleController car, int first, float steer, ref float rotation)
	{
		WheelHit hit;
		bool grounded = true;
		rotation = (rotation + car.wheelCOLLIDERS[first].rpm * 6 * Time.deltaTime) % 360;
		for (int i = first; i < first + 2; i++)
		{
			grounded &= car.wheelCOLLIDERS[i].GetGroundHit(out hit);
			if (!GlobalSettings.Replay)   // a replay turns the meshes itself (ManageReplay)
				car.wheelOBJ[i].transform.localRotation = Quaternion.Euler(rotation, steer, 0);
		}
		return grounded;
	}
}
