/*
 * Keeps the help pages as public fields; each table is a UnityScript array built from a jagged
 * string array, with one [title, text] pair per page.
 */
using System;
using UnityEngine;

/// <summary>
/// Help tables read by ShowHelp: each entry is an Array [title, text], indexed by HelpID.
/// </summary>
[Serializable]
public class HelpFile : MonoBehaviour
{
	/// <summary>
	/// This table holds a single page, so only index 0 exists; another page would be one more pair
	/// in the initializer.
	/// </summary>
	public UnityScript.Lang.Array SelectVehcile = new string[][] {
		new string[] { "Select Vehicle", "Tap a vehicle to show it, then a skin. Locked vehicles and skins are bought with dollars or stars. Upgrades make the chosen vehicle faster and tougher. Tap Race when you are ready." }
	};
	public UnityScript.Lang.Array HelpTxt = new string[][] {
		new string[] { "How to Play", "Steer with the on-screen buttons or by tilting the device (see Settings). Accelerate, brake and use nitro to win. Pick up stars and repair kits on the way. If the vehicle is stuck, tap Reset. Win races to earn dollars and unlock the next track." }
	};
	public UnityScript.Lang.Array ChangeDifficulty = new string[][] {
		new string[] { "Difficulty", "Choose Easy, Medium or Difficult, then tap Save. The difficulty sets how well upgraded the other drivers are, which pickups and danger zones are on the track, and the prize money." }
	};
	/// <summary>
	/// In every table here the title is element 0 of a pair and the text is element 1.
	/// </summary>
	public UnityScript.Lang.Array ChangeSettings = new string[][] {
		new string[] { "Settings", "Set the music and sound volume, the graphics quality (low, medium or high) and the steering (on-screen buttons or tilt). Tap Save to keep the changes or Cancel to drop them." }
	};
}
