using System;

/// <summary>
/// How a death zone triggers (DeathSplineSettings.Method).
/// </summary>
[Serializable]
public enum method
{
	UseDistance,
	UseTimer
}
