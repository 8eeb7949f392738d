// The start's typed commands: what a player's touches, keys and tilt are, plus the physics' part (move).
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Runs one command line. Returns false on quit; wait is the real time to let frames run first.</summary>
	public static bool Execute(string line, out float wait)
	{
		wait = 0;
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		GameObject go = w.Length > 1 ? Find(w[1]) : null;
		switch (w[0])
		{
			case "quit": return false;
			case "wait": wait = float.Parse(w[1], Inv); return true;
			case "key": Key(w[1]); return true;
			case "axis": Host.SetAxis(w[1], float.Parse(w[2], Inv)); return true;
			case "tilt": Host.Acceleration = new Vector3(float.Parse(w[1], Inv), 0, 0); return true;
		}
		if (go == null) { Host.Output("no object: " + (w.Length > 1 ? w[1] : "")); return true; }
		switch (w[0])
		{
			case "press": Say(go, Host.Press(go, true)); break;
			case "release": Say(go, Host.Press(go, false)); break;
			case "tap": Say(go, Host.Press(go, true) & Host.Press(go, false)); break;
			case "show": Host.Output(Show(go)); break;
			case "type": Type(go, w.Length > 2 ? w[2] : ""); break;
			case "slide": Slide(go, float.Parse(w[2], Inv)); break;
			case "move": Move(go, Array.ConvertAll(w[2].Split(' ', StringSplitOptions.RemoveEmptyEntries), v => float.Parse(v, Inv))); break;
			default: Host.Output("unknown command: " + w[0]); break;
		}
		return true;
	}

	/// <summary>An object by path; "Name#2" picks the second of several siblings with the same name.</summary>
	public static GameObject Find(string path)
	{
		if (!path.Contains('#')) return Host.Find(path);
		Transform at = null;
		foreach (string part in path.Trim('/').Split('/'))
		{
			string[] p = part.Split('#');
			int n = p.Length > 1 ? int.Parse(p[1]) : 1;
			int count = at ? at.childCount : Host.Roots.Count;
			Transform next = null;
			for (int i = 0; i < count && n > 0; i++)
			{
				Transform t = at ? at.GetChild(i) : Host.Roots[i].transform;
				if (t.name == p[0] && --n == 0) next = t;
			}
			if (!next) return null;
			at = next;
		}
		return at.gameObject;
	}

	/// <summary>Puts an object at x y z (and rotation rx ry rz): a car is set down at rest there.</summary>
	public static void Move(GameObject go, float[] p)
	{
		go.transform.position = new Vector3(p[0], p[1], p[2]);
		if (p.Length > 5) go.transform.rotation = Quaternion.Euler(p[3], p[4], p[5]);
		Rigidbody body = go.GetComponent<Rigidbody>();
		if (body) body.velocity = Vector3.zero;
	}

	static void Say(GameObject go, bool taken)
	{
		if (!taken) Host.Output(go.name + " does not take touches now");
	}

	/// <summary>A key goes down for one frame, then up (Escape is the Android back key).</summary>
	public static void Key(string name)
	{
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		Host.SetKey(key, true);
		Host.Step(0);
		Host.SetKey(key, false);
	}

	/// <summary>What the input box does on submit: UIInput.current is set and the callback wired to it runs.</summary>
	public static void Type(GameObject go, string text)
	{
		UIInput input = go.GetComponent<UIInput>();
		UIInput.current = input;
		input.text = text;
		Scenes.Callback(go);
		UIInput.current = null;
	}

	/// <summary>What dragging a slider does: the value changes and the callback wired to it runs.</summary>
	public static void Slide(GameObject go, float value)
	{
		go.GetComponent<UISlider>().sliderValue = value;
		Scenes.Callback(go);
	}

	public static string Show(GameObject go)
	{
		string s = go.name + (go.activeInHierarchy ? " active" : " inactive");
		UILabel label = go.GetComponent<UILabel>();
		if (label) s += " label=\"" + label.text + "\"";
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite) s += " sprite=" + sprite.spriteName;
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget) s += " alpha=" + widget.color.a.ToString("0.##", Inv);
		UISlider slider = go.GetComponent<UISlider>();
		if (slider) s += " slider=" + slider.sliderValue.ToString("0.##", Inv);
		UICheckbox box = go.GetComponent<UICheckbox>();
		if (box) s += " checked=" + box.isChecked;
		VehicleController car = go.GetComponent<VehicleController>();
		if (car) s += " position=" + go.transform.position.ToString() + " MPH=" + car.MPH.ToString("0", Inv);
		foreach (Component c in go.GetComponents(typeof(AudioSource)))
		{
			AudioSource a = (AudioSource)c;
			s += " audio=" + (a.clip ? a.clip.name : "none") + " volume=" + a.volume.ToString("0.##", Inv) + (a.isPlaying ? " playing" : " stopped");
		}
		Collider col = go.GetComponent<Collider>();
		if (col && !col.enabled) s += " collider=off";
		return s;
	}
}
