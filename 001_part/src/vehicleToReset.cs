using System;

/// <summary>
/// Vehicle whose recorded AI speeds ResetRecordSpeed resets; the value indexes AISpeed.Speed.
/// </summary>
[Serializable]
public enum vehicleToReset
{
	RidgeRanger,
	TrailTruck,
	Grizzly,
	RockRascal
}
