using System;
using UnityEngine;

/// <summary>
/// On-screen "SteerLeft" button: held while pressed, read by PlayerSteering.
/// </summary>
[Serializable]
public class SteerLeft : MonoBehaviour
{
	public bool leftPress;

	public virtual void OnPress(bool isDown)
	{
		leftPress = isDown;
	}
}
