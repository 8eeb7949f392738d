// Behaviour (rear anti-roll bar, grounded flag) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class AntiRollR : MonoBehaviour
{
	public bool isGrounded;
}
