// Behaviour (front anti-roll bar, grounded flag, wheel spin angle) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class AntiRollF : MonoBehaviour
{
	public bool isGrounded;
	public float RotationL;
}
