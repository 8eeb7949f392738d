using System;

/// <summary>
/// Difficulties on which a points pickup shows. The first three equal LevelDifficulty (0 easy, 1 medium, 2 difficult).
/// </summary>
[Serializable]
public enum levelOn
{
	Easy,
	Medium,
	Difficult,
	Easy_Medium_Difficult,
	Easy_Medium_only,
	Medium_Difficult
}
