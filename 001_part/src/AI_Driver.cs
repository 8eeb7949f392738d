// Behaviour (AI driving, rubber-banding, overtake target) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class AI_Driver : MonoBehaviour
{
	public bool RubberBand;
	public string TargetName;
}
