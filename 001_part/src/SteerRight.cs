using System;
using UnityEngine;

/// <summary>
/// On-screen "SteerRight" button: held while pressed, read by PlayerSteering.
/// </summary>
[Serializable]
public class SteerRight : MonoBehaviour
{
	public bool rightPress;

	public virtual void OnPress(bool isDown)
	{
		rightPress = isDown;
	}
}
