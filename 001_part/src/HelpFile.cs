// Behaviour (the help text tables) comes with the help issue.
using System;
using UnityEngine;

/// <summary>
/// Help tables read by ShowHelp: each entry is an Array [title, text], indexed by HelpID.
/// </summary>
[Serializable]
public class HelpFile : MonoBehaviour
{
	public UnityScript.Lang.Array SelectVehcile = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array HelpTxt = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array ChangeDifficulty = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array ChangeSettings = new UnityScript.Lang.Array();
}
