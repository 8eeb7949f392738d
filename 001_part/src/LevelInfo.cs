using System;

/// <summary>
/// The level being played: its id and whether it is a race (true) or a challenge.
/// </summary>
public static class LevelInfo
{
	public static int LevelID;
	public static bool isRace = true;
}
