// Behaviour (per-surface drag and friction, the off-track flag) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class SurfaceManger : MonoBehaviour
{
	public float CurrentDrag;
	public float DefaultForwardFriction;
	public float DefaultSideWaysFriction;
	public bool OffTrack;
}
