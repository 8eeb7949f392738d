using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers shared by the menus and the race: screen component lists and fades, name sorting,
/// saved values in PlayerPrefs (plain, Base64 and "secure"), the repair price and route lookup.
/// Every method is static; the class is not, because many scripts declare a field of this type.
/// </summary>
[Serializable]
public class GlobalFunctions : MonoBehaviour
{
	// A "secure" value is stored as "<Base64 of the text>.<checksum>". The checksum covers the
	// key, the text and this salt, so a value edited by hand, or copied to another key, no
	// longer matches and is read as missing (the caller's default is used).
	private const string SecureSalt = "offroad-prefs";

	// ---------- screen component lists ----------

	/// <summary>
	/// Appends each direct child of the screen root to the list, in hierarchy order. The fades
	/// (AlphaZero) then reach each entry and its own children.
	/// </summary>
	public static void BuildScreenArrays(UnityScript.Lang.Array components, Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
			components.Add(parent.GetChild(i).gameObject);
	}

	/// <summary>
	/// Tweens every entry of the list, and each of its direct children, to alpha over duration
	/// seconds (0 sets it at once).
	/// </summary>
	public static void AlphaZero(UnityScript.Lang.Array components, float duration, float alpha)
	{
		for (int i = 0; i < components.length; i++)
		{
			GameObject go = components[i] as GameObject;
			if (go == null)
				continue;
			TweenAlpha.Begin(go, duration, alpha);
			for (int j = 0; j < go.transform.childCount; j++)
				TweenAlpha.Begin(go.transform.GetChild(j).gameObject, duration, alpha);
		}
	}

	/// <summary>
	/// Collects the radio buttons of one group: the direct children of parent named kind followed by
	/// a number ("Vehicle0", "Skin2"; not "VehicleParent"), in number order, so list entry i is button
	/// i of the group.
	/// </summary>
	public static void BuildRadioArray(UnityScript.Lang.Array components, Transform parent, string kind)
	{
		List<KeyValuePair<int, GameObject>> found = new List<KeyValuePair<int, GameObject>>();
		int index;
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;
			if (go.name.StartsWith(kind, StringComparison.Ordinal) && int.TryParse(go.name.Substring(kind.Length), NumberStyles.None, CultureInfo.InvariantCulture, out index))
				found.Add(new KeyValuePair<int, GameObject>(index, go));
		}
		foreach (KeyValuePair<int, GameObject> button in found.OrderBy(f => f.Key))
			components.Add(button.Value);
	}

	/// <summary>
	/// A new Array of the same objects ordered by name: names that are whole numbers first, in
	/// numeric order ("10" after "9"), then the other names alphabetically. The order is the one
	/// of the level tools' sortArray (DrawSplines); here each object is taken once, and objects
	/// with the same name keep their order. The flag is not used (every caller passes true).
	/// </summary>
	public static UnityScript.Lang.Array sortArray(UnityScript.Lang.Array array, bool flag)
	{
		return new UnityScript.Lang.Array(array.Cast<UnityEngine.Object>().OrderBy(o => o.name, Comparer<string>.Create(CompareNames)).ToArray());
	}

	private static int CompareNames(string a, string b)
	{
		int na, nb;
		bool aNum = int.TryParse(a, out na);
		bool bNum = int.TryParse(b, out nb);
		if (aNum && bNum)
			return na.CompareTo(nb);
		if (aNum)
			return -1;
		if (bNum)
			return 1;
		return string.Compare(a, b, StringComparison.InvariantCulture);
	}

	// ---------- saved values ----------

	/// <summary>
	/// Saves the numbers of the array under key, as text separated by "|". With secure true the
	/// text is stored with a checksum (see SecureSalt), as for SetSecureInt.
	/// </summary>
	public static void SaveArray(string key, UnityScript.Lang.Array array, bool secure)
	{
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < array.length; i++)
		{
			if (i > 0)
				text.Append('|');
			text.Append(NumberToText(array[i]));
		}
		if (secure)
			PlayerPrefs.SetString(key, Secure(key, text.ToString()));
		else
			PlayerPrefs.SetString(key, text.ToString());
	}

	/// <summary>
	/// Loads the array saved under key. When the key is missing, or a secure value fails its
	/// checksum, the defaults are saved under key and returned (as a new Array).
	/// Whole numbers come back as int and the others as float; ToBuiltin converts either.
	/// </summary>
	public static UnityScript.Lang.Array SetArray(string key, UnityScript.Lang.Array array, bool secure)
	{
		string text = null;
		if (PlayerPrefs.HasKey(key))
		{
			text = PlayerPrefs.GetString(key);
			if (secure)
				text = Unsecure(key, text);
		}
		UnityScript.Lang.Array result = new UnityScript.Lang.Array();
		if (text != null)
		{
			bool ok = true;
			if (text.Length > 0)
			{
				string[] parts = text.Split('|');
				for (int i = 0; i < parts.Length && ok; i++)
				{
					object value = TextToNumber(parts[i]);
					if (value == null)
						ok = false;
					else
						result.Add(value);
				}
			}
			if (ok)
				return result;
		}
		result = new UnityScript.Lang.Array();
		if (array != null)
			for (int i = 0; i < array.length; i++)
				result.Add(array[i]);
		SaveArray(key, result, secure);
		return result;
	}

	/// <summary>
	/// Saves an int with a checksum, so that GetSecureInt can tell a tampered value.
	/// </summary>
	public static void SetSecureInt(string key, int value)
	{
		PlayerPrefs.SetString(key, Secure(key, value.ToString(CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// The int saved with SetSecureInt, or defaultValue when it is missing or tampered with.
	/// </summary>
	public static int GetSecureInt(string key, int defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		string text = Unsecure(key, PlayerPrefs.GetString(key));
		int value;
		if (text == null || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return defaultValue;
		return value;
	}

	/// <summary>
	/// Saves a string as Base64 of its UTF-8 bytes.
	/// </summary>
	public static void SetB64String(string key, string value)
	{
		PlayerPrefs.SetString(key, Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty)));
	}

	/// <summary>
	/// The string saved with SetB64String, or defaultValue when it is missing or not Base64.
	/// </summary>
	public static string GetB64String(string key, string defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(key)));
		}
		catch (FormatException)
		{
			return defaultValue;
		}
	}

	/// <summary>
	/// "Secure" form of a text: Base64 of the text, a dot, and the checksum.
	/// </summary>
	private static string Secure(string key, string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "." + Checksum(key, text);
	}

	/// <summary>
	/// The text inside a "secure" value, or null when it is malformed or its checksum does not
	/// match the key.
	/// </summary>
	private static string Unsecure(string key, string stored)
	{
		if (stored == null)
			return null;
		int dot = stored.LastIndexOf('.');
		if (dot < 0)
			return null;
		string text;
		try
		{
			text = Encoding.UTF8.GetString(Convert.FromBase64String(stored.Substring(0, dot)));
		}
		catch (FormatException)
		{
			return null;
		}
		if (stored.Substring(dot + 1) != Checksum(key, text))
			return null;
		return text;
	}

	// FNV-1a (32 bit) over salt, key and text, as 8 hex digits.
	private static string Checksum(string key, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(SecureSalt + "\n" + key + "\n" + text);
		uint hash = 2166136261;
		for (int i = 0; i < bytes.Length; i++)
		{
			hash ^= bytes[i];
			hash *= 16777619;
		}
		return hash.ToString("x8", CultureInfo.InvariantCulture);
	}

	private static string NumberToText(object value)
	{
		if (value == null)
			return "0";
		if (value is float)
			return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		if (value is double)
			return ((double)value).ToString("R", CultureInfo.InvariantCulture);
		if (value is bool)
			return (bool)value ? "1" : "0";
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	// An int for whole-number text, a float for other numbers, null when it is not a number.
	private static object TextToNumber(string text)
	{
		int i;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		float f;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			return f;
		return null;
	}

	// ---------- game helpers ----------

	/// <summary>
	/// Price to repair the chosen vehicle: $10 per point of health missing (health 0..100), so
	/// 0 at full health.
	/// </summary>
	public static int RepairCost()
	{
		return (int)Math.Ceiling(Math.Max(0, 100 - GlobalSettings.DamageData[GlobalSettings.VehicleChoice]) * 10);
	}

	/// <summary>
	/// The first descendant of parent (depth first, in child order) with the given name, or null.
	/// </summary>
	public static Transform FindTransform(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child;
			Transform found = FindTransform(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The spline data of route 0, 1 or 2 (the scene's Routes children "Route_0"...), or null.
	/// </summary>
	public static BuildSplineData SetRoute(int route)
	{
		if (route == 0)
			return Routes.Route_0;
		if (route == 1)
			return Routes.Route_1;
		if (route == 2)
			return Routes.Route_2;
		return null;
	}
}
