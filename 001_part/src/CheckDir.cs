using System;

/// <summary>
/// Direction a death zone checks (DeathSplineSettings.CheckDirection).
/// </summary>
[Serializable]
public enum CheckDir
{
	Vertical,
	Horizontal,
	Both
}
