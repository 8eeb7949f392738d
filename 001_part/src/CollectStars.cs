using System;
using UnityEngine;

/// <summary>
/// Star pickup: the difficulties it shows on and whether it has been collected.
/// </summary>
[Serializable]
public class CollectStars : MonoBehaviour
{
	public levelOnS ActiveOn;
	public int Collected;
}
