// The start's editor mode: `dotnet run --project example -- editor LEVEL` (LEVEL: 3, Race_3 or Challenge_3).
// It builds the level's route objects as the level designer has them in the engine's editor (edit mode:
// Application.isEditor true, isPlaying false), runs the editor tools' Update and OnDrawGizmos, calls what
// the tools' inspector buttons call, and prints what the tools did: renamed, added and removed points,
// gizmos drawn, AI-speed files written (to Assets/WayPointData/ under the working folder). Commands in README.
// `-- record LEVEL` plays the level's race in the editor to record AI speeds by driving (Record below).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class EditorMode
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	const string Folder = "Assets/WayPointData";
	static string lastGizmos;

	public static int Run(string[] args)
	{
		Open(args.Length > 1 ? args[1] : "0");
		while (Execute(Console.ReadLine() ?? "quit")) { }
		return 0;
	}

	/// <summary>`-- record LEVEL`: the level's race scene played in the engine's editor (isEditor, playing), built as
	/// the race builder builds it, its RoutesGroup also with SetLevelInfo and Set_AI_Data as Build gives them, and an
	/// AI_RecordSpeed with RecordAI_0 set (its inspector defaults: Route_0, the player's car). The start's loop then
	/// runs: while recording, car 0's AI drives it, and Quit writes the recorded speeds.</summary>
	public static void Record(string level)
	{
		int id = int.Parse(level.Substring(level.IndexOf('_') + 1));
		Host.IsEditor = true;
		Directory.CreateDirectory(Folder);
		Host.SceneLoader = Scenes.Load;
		Host.BuildOrder = Scenes.BuildOrder();
		Host.LoadScene("Race_" + id);
		Host.Build(() =>
		{
			GameObject root = Host.Find("/RoutesGroup");
			root.AddComponent<SetLevelInfo>().LevelID = id;
			AIData(root);
			Scenes.Obj("RecordAI", null, typeof(AI_RecordSpeed)).GetComponent<AI_RecordSpeed>().RecordAI_0 = true;
		});
	}

	/// <summary>The game quits (the engine's OnApplicationQuit); prints each AI-speed file written.</summary>
	public static void Quit()
	{
		var files = Files();
		Host.Quit();
		Written(files, int.MaxValue);
	}

	/// <summary>Set_AI_Data on the routes' group, wired to both routes' AI points.</summary>
	static void AIData(GameObject root)
	{
		Set_AI_Data ai = root.AddComponent<Set_AI_Data>();
		ai.Route_0_AI = Host.Find("/RoutesGroup/Route_0/WayPointsAI");
		ai.Route_1_AI = Host.Find("/RoutesGroup/Route_1/WayPointsAI");
	}

	/// <summary>Prints each AI-speed file that is new or changed since before (its text cut at length).</summary>
	static void Written(Dictionary<string, string> before, int length)
	{
		foreach (var f in Files().Where(f => !before.TryGetValue(f.Key, out string old) || old != f.Value))
			Host.Output("wrote " + f.Key + ": " + (f.Value.Length > length ? f.Value.Substring(0, length) + "..." : f.Value));
	}

	/// <summary>Opens the level in the editor (fresh statics, as after the editor's script reload) and runs a frame.</summary>
	public static void Open(string level)
	{
		Host.IsEditor = true;
		Host.IsPlaying = false;
		Set_AI_Data.RouteArrayLength = new[] { -1, -1 };
		lastGizmos = null;
		Directory.CreateDirectory(Folder);
		Host.Build(() => Build(int.Parse(level.Substring(level.IndexOf('_') + 1)), !level.StartsWith("Challenge")));
		Execute("frame");
	}

	static Vector3 At(float radius, float i) { double a = i * Math.PI / 6; return new Vector3(radius * (float)Math.Cos(a), 0, radius * (float)Math.Sin(a)); }

	/// <summary>The level's route objects: two looped routes of 12 points, death zones, a camera path, a ruler.</summary>
	static void Build(int level, bool race)
	{
		GameObject prefabs = Scenes.Obj("Prefabs");
		Scenes.Obj("PointPrefabAI", prefabs, typeof(AISpeed));
		Scenes.Obj("PointPrefabCntr", prefabs, typeof(WayPointData));
		Scenes.Obj("PointPrefabOT", prefabs);
		Scenes.Obj("PointDeath", prefabs);
		GameObject root = Scenes.Obj("RoutesGroup", null, typeof(SetLevelInfo));
		root.GetComponent<SetLevelInfo>().LevelID = level;
		root.GetComponent<SetLevelInfo>().isRace = race;
		string[] groups = { "WayPointsCntr", "WayPointsAI", "WayPointsOT_L", "WayPointsOT_R" };
		float[] offsets = { 0, -1, -4, 4 };
		for (int r = 0; r < 2; r++)
		{
			GameObject route = Scenes.Obj("Route_" + r, root);
			for (int g = 0; g < 4; g++)
			{
				GameObject group = Scenes.Obj(groups[g], route, typeof(DrawSplines));
				if (g == 0) group.AddComponent<OffTrack>();
				if (g == 1) group.AddComponent<ResetRecordSpeed>();
				for (int i = 0; i < 12; i++)
					Scenes.Obj(i.ToString(), group, g == 0 ? new[] { typeof(WayPointData) } : g == 1 ? new[] { typeof(AISpeed) } : new Type[0])
						.transform.position = At(40 + 10 * r + offsets[g], i);
				for (int i = 0; i < 12; i++) group.transform.GetChild(i).LookAt(group.transform.GetChild((i + 1) % 12));   // as saved
			}
		}
		// Death zones on Route_0: left from point 3 (3 points), right from point 10 (wrapping to 0).
		DeathZone("/RoutesGroup/Route_0/WayPointsCntr/3", "WayPointsD_L", 3, 30, CheckDir.Vertical, method.UseDistance, activeOn.Easy_Medium_Difficult);
		DeathZone("/RoutesGroup/Route_0/WayPointsCntr/10", "WayPointsD_R", 10, 50, CheckDir.Horizontal, method.UseTimer, activeOn.Medium_Difficult);
		// Set_AI_Data sits with SetLevelInfo; added last so its Update sees the points already renumbered.
		AIData(root);
		GameObject cam = Scenes.Obj("CameraPath", null, typeof(DrawCameraSpline));
		for (int i = 0; i < 5; i++) Scenes.Obj("node", cam).transform.position = At(30, i * 0.5f) + Vector3.up * 5;
		Scenes.Obj("Ruler", null, typeof(Ruler));
		Scenes.Obj("end", Host.Find("Ruler")).transform.position = new Vector3(30, 0, 40);
	}

	static void DeathZone(string point, string name, int from, float radius, CheckDir dir, method how, activeOn on)
	{
		GameObject zone = Scenes.Obj(name, Host.Find(point), typeof(DeathPointEditor), typeof(DeathSplineSettings));
		DeathSplineSettings s = zone.GetComponent<DeathSplineSettings>();
		s.DeathDistance = 5; s.DeathTime = 2; s.CheckDirection = dir; s.Method = how; s.ActiveOn = on;
		s.IsGroundLess = true; s.BackOnTrackValue = 3;
		for (int i = 0; i < 3; i++) Scenes.Obj("PointDeath", zone).transform.position = At(radius, from + i);
	}

	/// <summary>Runs one command line, then a frame, and prints what changed. Returns false on quit (after the
	/// engine's OnApplicationQuit).</summary>
	public static bool Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		if (w[0] == "quit") { Execute(w[0], Host.Quit); return false; }
		GameObject go = w.Length > 1 ? Host.Find(w[1]) : null;
		Set_AI_Data ai = Host.Find("RoutesGroup").GetComponent<Set_AI_Data>();
		Execute(w[0], () =>
		{
			if (w.Length > 1 && go == null) { Host.Output("no object: " + w[1]); return; }
			switch (w[0])
			{
				case "frame": break;
				case "insert": go.GetComponent<WayPointData>().InsertWayPoint(); break;
				case "delete": go.GetComponent<WayPointData>().DeleteWayPoint(); break;
				case "death": go.GetComponent<WayPointData>().DeathSplineAdd(go.transform.parent.gameObject); break;
				case "offtrack": go.GetComponent<OffTrack>().ResetOffTrack(int.Parse(w[2])); break;
				case "copy": go.GetComponent<ResetRecordSpeed>().Copy(); break;
				case "reset": go.GetComponent<ResetRecordSpeed>().Reset(); break;
				case "save": ai.ArrayToTxt("0", ai.Route_0_AI); ai.ArrayToTxt("1", ai.Route_1_AI); break;
				case "load": ai.TxtToArray("0", ai.Route_0_AI); ai.TxtToArray("1", ai.Route_1_AI); break;
				case "play": Play(); break;
				case "set": Set(go.GetComponent(w[2]), w[3], w[4]); break;
				case "move": go.transform.position = new Vector3(float.Parse(w[2], Inv), float.Parse(w[3], Inv), float.Parse(w[4], Inv)); break;
				case "show": Show(go); break;
				case "gizmos": foreach (DrawnShape d in Host.Drawn) Host.Output(d + " " + Rgb(d.color)); break;
				default: Host.Output("unknown command: " + w[0]); break;
			}
		});
		return true;
	}

	/// <summary>Runs the action and an editor frame (Update, none after quit, then OnDrawGizmos); prints the points
	/// renamed, added and removed, the gizmos drawn and the files written.</summary>
	static void Execute(string command, Action action)
	{
		var before = new Dictionary<GameObject, string>();
		foreach (GameObject r in Host.Roots) Walk(r.transform, before);
		var files = Files();
		try { action(); }
		catch (Exception e) { Host.Output("error: " + e.Message); }
		if (command == "show" || command == "gizmos") return;
		if (command != "quit") Host.Step(0.02f);
		Host.Drawn.Clear();
		Host.DrawGizmos();
		var after = new Dictionary<GameObject, string>();
		foreach (GameObject r in Host.Roots) Walk(r.transform, after);
		var gone = new HashSet<string>(before.Where(p => !p.Key).Select(p => p.Value));
		foreach (string p in gone.Where(p => !gone.Contains(p.Substring(0, p.LastIndexOf('/'))))) Host.Output("removed " + p);
		foreach (var p in after.Where(p => !before.ContainsKey(p.Key))) Host.Output("added " + Path(p.Key.transform) + " at " + p.Key.transform.position);
		foreach (var g in after.Where(p => before.ContainsKey(p.Key) && Name(before[p.Key]) != p.Key.name).GroupBy(p => Path(p.Key.transform.parent)))
			Host.Output("renamed in " + g.Key + ": " + string.Join(" ", g.Select(p => Name(before[p.Key]) + ">" + p.Key.name)));
		string gizmos = "gizmos: " + string.Join(", ", Host.Drawn.GroupBy(d => d.kind + "s " + Rgb(d.color)).Select(g => g.Count() + " " + g.Key));
		if (gizmos != lastGizmos) Host.Output(lastGizmos = gizmos);
		Written(files, 70);
	}

	static void Walk(Transform t, Dictionary<GameObject, string> names)
	{
		names[t.gameObject] = Path(t);
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), names);
	}

	static string Path(Transform t) { return t == null ? "" : Path(t.parent) + "/" + t.name; }

	static string Name(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

	static Dictionary<string, string> Files()
	{
		return Directory.Exists(Folder) ? Directory.GetFiles(Folder).OrderBy(f => f).ToDictionary(f => f.Replace('\\', '/'), File.ReadAllText) : new Dictionary<string, string>();
	}

	static string Rgb(Color c) { return string.Format(Inv, "rgb({0:0.##},{1:0.##},{2:0.##})", c.r, c.g, c.b); }

	/// <summary>Play mode and back: Set_AI_Data saves the speeds, each route's BuildSplineData reads its tables (each
	/// waypoint's CenterData row and NitroDataAI, and the death zones are printed), then leaving play mode reloads the
	/// saved speeds. Returns the route tables.</summary>
	public static List<BuildSplineData> Play()
	{
		Set_AI_Data ai = Host.Find("RoutesGroup").GetComponent<Set_AI_Data>();
		Host.IsPlaying = true;
		ai.PlayModeChanged();
		var routes = new List<BuildSplineData>();
		Host.Build(() => { foreach (string r in new[] { "Route_0", "Route_1" }) routes.Add(Host.Find(r).AddComponent<BuildSplineData>()); });
		foreach (BuildSplineData b in routes)
		{
			for (int i = 0; i < b.WayPointCount; i++)
			{
				Host.Output(b.name + " waypoint " + i + " CenterData " + string.Join(",", Enumerable.Range(0, 10).Select(k => b.CenterData[i, k].ToString(Inv)))
					+ " NitroDataAI " + string.Join(",", Enumerable.Range(0, 8).Select(k => b.NitroDataAI[i, k] ? 1 : 0)));
				for (int s = 0; s < 2; s++)
					if (b.DeathSplinesData[i, s, 5] >= 0)
						Host.Output(b.name + " waypoint " + i + (s == 0 ? " left" : " right") + " death point " + b.DeathSplines[i, s] + " data "
							+ string.Join(",", Enumerable.Range(0, 8).Select(k => b.DeathSplinesData[i, s, k].ToString(Inv))));
			}
			UnityEngine.Object.DestroyImmediate(b);
		}
		Host.IsPlaying = false;
		ai.PlayModeChanged();
		return routes;
	}

	/// <summary>What the inspector does to a field: sets it (numbers, flags, enum names).</summary>
	static void Set(Component c, string field, string value)
	{
		FieldInfo f = c.GetType().GetField(field);
		f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, Inv));
	}

	/// <summary>Prints the object's position, children and its components' public fields.</summary>
	static void Show(GameObject go)
	{
		Host.Output(Path(go.transform) + " at " + go.transform.position + " children: "
			+ string.Join(" ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)));
		foreach (Component c in go.GetComponents(typeof(Component)))
			Host.Output("  " + c.GetType().Name + ": " + string.Join(" ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
				.Select(f => f.Name + "=" + (f.GetValue(c) is Array a ? string.Join("~", a.Cast<object>()) : f.GetValue(c)))));
	}
}
