using System;
using UnityEngine;

/// <summary>
/// On each wheel collider: SideSlip is set while the wheel is on the ground and the car slides
/// sideways faster than SlipSpeed (its velocity across its own heading).
/// </summary>
[Serializable]
public class WheelSkidmarks : MonoBehaviour
{
	public bool SideSlip;
	public float SlipSpeed = 2.5f;

	private WheelCollider wheel;
	private Rigidbody body;

	public virtual void Start()
	{
		wheel = (WheelCollider)GetComponent(typeof(WheelCollider));
		body = (Rigidbody)transform.root.GetComponent(typeof(Rigidbody));
	}

	public virtual void Update()
	{
		WheelHit hit;
		SideSlip = wheel.GetGroundHit(out hit) && Mathf.Abs(transform.root.InverseTransformDirection(body.velocity).x) > SlipSpeed;
	}
}
