using System;

/// <summary>
/// Difficulties on which a death zone is active (DeathSplineSettings.ActiveOn).
/// </summary>
[Serializable]
public enum activeOn
{
	Easy_Medium_Difficult,
	Medium_Difficult,
	Difficult
}
