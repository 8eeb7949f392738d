// The start: `dotnet run --project example` loads the "GUI" menu scene, runs frames in real time and
// reads typed commands, one a line (see Commands.cs). `-- editor LEVEL` runs the level designers' tools,
// `-- record LEVEL` plays a race in the editor to record the AI speeds by driving.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "editor")
			return EditorMode.Run(args);
		bool record = args.Length > 0 && args[0] == "record";
		if (record) EditorMode.Record(args.Length > 1 ? args[1] : "0");
		else Scenes.Start();
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); });
		reader.IsBackground = true;
		reader.Start();
		var clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (true)
		{
			double now = clock.Elapsed.TotalSeconds;
			Host.Step((float)Math.Min(now - last, 0.1));
			last = now;
			if (now >= waitUntil)
			{
				string line;
				if (lines.TryTake(out line))
				{
					float wait;
					if (!Commands.Execute(line, out wait)) break;
					waitUntil = now + wait;
				}
				else if (lines.IsCompleted) break;
			}
			Thread.Sleep(15);
		}
		if (record) EditorMode.Quit();
		else Host.Quit();
		PlayerPrefs.Save();   // the engine writes the saves when the player quits
		return 0;
	}
}
