using System;

/// <summary>
/// Route recorded by AI_RecordSpeed; the value goes to GlobalFunctions.SetRoute.
/// </summary>
[Serializable]
public enum selectRoute
{
	Route_0,
	Route_1
}
