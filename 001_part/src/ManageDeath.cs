// Behaviour (death and crash handling, freezing and restoring the rivals) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class ManageDeath : MonoBehaviour
{
	public float DamageCheck;
	// One Vector3 per rival, index = car index - 1.
	public UnityScript.Lang.Array DirectionalVelocity = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array AngularVelocity = new UnityScript.Lang.Array();
}
