using System;

/// <summary>
/// Difficulties on which a star pickup shows. The first three equal LevelDifficulty (0 easy, 1 medium, 2 difficult).
/// </summary>
[Serializable]
public enum levelOnS
{
	Easy,
	Medium,
	Difficult,
	Easy_Medium_Difficult,
	Easy_Medium_only,
	Medium_Difficult
}
