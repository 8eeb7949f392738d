using System;
using UnityEngine;

/// <summary>
/// Points pickup: the difficulties it shows on.
/// </summary>
[Serializable]
public class CollectPoints : MonoBehaviour
{
	public levelOn ActiveOn;
}
