// Behaviour (the in-race HUD and its fades) comes with the race scene issue.
using System;
using UnityEngine;

[Serializable]
public class vehicleHUD : MonoBehaviour
{
	public virtual void InGameFade(float time, float alpha)
	{
	}

	public virtual void PauseFade(float time, float alpha)
	{
	}
}
