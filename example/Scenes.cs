// The start's scene builders: each scene the game asks for, built as the engine would load it, with the
// objects the scripts look up by name and the game's own components on them, GlobalSettings first.
// Each part of a scene is built in its own file (the partial methods below); tests use the same builders.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The build order: LoadLevel(int) reaches these (index 0 is the menu).</summary>
	public static string[] BuildOrder()
	{
		var names = new List<string> { "GUI" };
		for (int i = 0; i < GlobalSettings.NoOfRaces; i++) names.Add("Race_" + i);
		return names.ToArray();
	}

	/// <summary>What the inspector wires to an input box's submit or a slider's change.</summary>
	static readonly Dictionary<GameObject, Action> callbacks = new Dictionary<GameObject, Action>();

	public static void Wire(GameObject widget, Action callback) { callbacks[widget] = callback; }

	public static void Callback(GameObject widget)
	{
		Action a;
		if (callbacks.TryGetValue(widget, out a)) a();
	}

	/// <summary>The engine's start: the menu scene is loaded first.</summary>
	public static void Start()
	{
		Host.SceneLoader = Load;
		Host.BuildOrder = BuildOrder();
		Host.Build(() => Load("GUI"));
		Host.Output("level loaded: GUI");
	}

	/// <summary>Runs after the whole scene is built: a screen script that hides its screen in Start is added
	/// here, so that its Start comes after the Starts of the scripts that find that screen by name. They run
	/// last first: the main screen, which the other screens' scripts look for, hides after them.</summary>
	public static void Late(Action add) { late.Add(add); }

	static readonly List<Action> late = new List<Action>();

	public static void Load(string name)
	{
		callbacks.Clear();
		late.Clear();
		Obj("GlobalSettings", null, typeof(GlobalSettings));
		if (name == "GUI")
		{
			Obj("IsGui", null, typeof(IsGui));
			GameObject ui = Obj("UIRoot");
			GuiCore(ui);
			GuiRaces(ui);
			GuiGarage(ui);
			GuiScreens(ui);
		}
		else if (name.StartsWith("Race_") || name.StartsWith("Challenge_"))
		{
			int level = int.Parse(name.Substring(name.IndexOf('_') + 1));
			RaceCore(level);
			RacePickups(level);
			RacePause(level);
		}
		for (int i = late.Count - 1; i >= 0; i--) late[i]();
	}

	// Menu scene: splash, main screen, name box, blocker, OK/Cancel, music (start-up issue).
	static partial void GuiCore(GameObject ui);
	// Menu scene: race list, replays, loading screen, resets, quit prompt, buy dialogs.
	static partial void GuiRaces(GameObject ui);
	// Menu scene: vehicles, skins, steering, upgrades, repair, the showroom stand.
	static partial void GuiGarage(GameObject ui);
	// Menu scene: settings, difficulty, help, top-10.
	static partial void GuiScreens(GameObject ui);
	// Race scene: route, cars, managers, cameras, HUD, music.
	static partial void RaceCore(int level);
	// Race scene: pickups, death and back-on-track screens, race end.
	static partial void RacePickups(int level);
	// Race scene: pause, restart, quit, replay screens.
	static partial void RacePause(int level);

	// ---- small builders shared by every part ----

	/// <summary>A new object under parent (a root when parent is null) with the given components.</summary>
	public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, GameObject parent, string sprite = "")
	{
		UISprite s = Obj(name, parent, typeof(UISprite)).GetComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>A touchable button: a collider, a button sound, a sprite and the given scripts.</summary>
	public static GameObject Button(string name, GameObject parent, params Type[] scripts)
	{
		GameObject b = Obj(name, parent, typeof(BoxCollider), typeof(UIButtonSound), typeof(UISprite));
		foreach (Type t in scripts) b.AddComponent(t);
		return b;
	}
}
