using System;

/// <summary>
/// Which screen a BackToMain button closes (BackToMain.thisScreen); 0 is the main screen.
/// </summary>
[Serializable]
public enum MyEnum
{
	MainScreen,
	Difficulty,
	SelectRace,
	Settings,
	Upgrades
}
