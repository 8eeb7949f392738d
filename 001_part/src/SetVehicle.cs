using System;

/// <summary>
/// Vehicle selector of AI_RecordSpeed (an unused inspector field); same order as vehicleToReset.
/// </summary>
[Serializable]
public enum SetVehicle
{
	RidgeRanger,
	TrailTruck,
	Grizzly,
	RockRascal
}
