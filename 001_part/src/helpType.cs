using System;

/// <summary>
/// Which help table ShowHelp shows.
/// </summary>
[Serializable]
public enum helpType
{
	Vehicle,
	Help_,
	Difficulty,
	Settings
}
