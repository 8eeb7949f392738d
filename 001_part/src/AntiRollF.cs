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

	/// <summary>Turns the wheel meshes first (left) and first+1 (right) by their colliders' rpm and
	/// the steer angle; true while both wheels touch the ground.</summary>
	public static bool Axle(VehicleController car, int first, float steer, ref float rotation)
	{
		WheelHit hit;
		bool grounded = true;
		for (int i = first; i < first + 2; i++)
		{
			WheelCollider wheel = car.wheelCOLLIDERS[i];
			if (!wheel.GetGroundHit(out hit))
				grounded = false;
			Transform mesh = car.wheelOBJ[i].transform;
			float spin = i == first ? rotation = (rotation + wheel.rpm * 6 * Time.deltaTime) % 360 : mesh.localEulerAngles.x + wheel.rpm * 6 * Time.deltaTime;
			mesh.localRotation = Quaternion.Euler(spin, steer, 0);
		}
		return grounded;
	}
}
