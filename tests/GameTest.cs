using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, on its own saves file, and drives it frame by frame.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> output = new List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	static readonly Dictionary<FieldInfo, object> launch = new Dictionary<FieldInfo, object>();

	static GameTest()
	{
		foreach (Type type in new[] { typeof(GlobalSettings), typeof(LevelInfo) })
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) launch[f] = Copy(f.GetValue(null));
	}

	static object Copy(object value)
	{
		Array array = value as Array;
		if (array == null) return value;
		array = (Array)array.Clone();
		for (int i = 0; i < array.Length; i++) array.SetValue(Copy(array.GetValue(i)), i);
		return array;
	}

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Host.Reset();
		Host.Output = output.Add;
		// A new process for each test: the game's statics start as they do at launch.
		foreach (var saved in launch) saved.Key.SetValue(null, Copy(saved.Value));
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(prefs);
	}

	/// <summary>Starts the game at the menu scene, as `dotnet run --project example` does.</summary>
	protected void StartGame(float seconds = 0.1f)
	{
		Scenes.Start();
		Run(seconds);
	}

	/// <summary>Points the game at a free local port (GAME_SERVER) and returns it.</summary>
	protected static int ServerPort()
	{
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		return port;
	}

	/// <summary>A web server on that port, to see what the game posts.</summary>
	protected static HttpListener Server()
	{
		var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + ServerPort() + "/");
		server.Start();
		return server;
	}

	protected static void Run(float seconds) { Host.Run(seconds); }

	protected static GameObject Find(string path)
	{
		GameObject go = Host.Find(path);
		Assert.True(go != null, "no object " + path);
		return go;
	}

	/// <summary>A touch on the object: press and release, as NGUI sends them.</summary>
	protected static void Tap(string path)
	{
		GameObject go = Find(path);
		Assert.True(Host.Press(go, true), path + " does not take touches");
		Host.Press(go, false);
	}

	protected static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }

	protected static string Text(string path) { return Get<UILabel>(path).text; }
}
