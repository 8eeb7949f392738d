/*
 * Drives the level tools of the editor mode on Race_2 and checks the scene, the gizmos recorded in
 * Host.Drawn, the captured output and the speed files under Assets/WayPointData. Each test gets a
 * fresh temporary working folder, and the constructor switches into it before opening the level so
 * that every relative path written lands there. Dispose switches back and deletes that folder. Do
 * sends one command line, and the other helpers read back positions, child names, drawn lines,
 * facing and single entries of a speed file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level designers' tools, driven through the example's editor mode (`editor Race_2`) in a temp working folder.
/// </summary>
public class EditorTests : GameTest, IDisposable
{
	const string R0 = "/RoutesGroup/Route_0/", R1 = "/RoutesGroup/Route_1/";
	static readonly string[] Groups = { "WayPointsCntr", "WayPointsAI", "WayPointsOT_L", "WayPointsOT_R" };
	static readonly Color Red = new Color(1, 0, 0, 1), White = new Color(1, 1, 1, 1), Grey = new Color(0.5f, 0.5f, 0.5f, 1);
	/// <summary>
	/// Field initializers run before the constructor body, so home is the folder that was current
	/// before the switch.
	/// </summary>
	readonly string home = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory("editor-").FullName;

	public EditorTests()
	{
		Directory.SetCurrentDirectory(dir);
		EditorMode.Open("Race_2");
	}

	/// <summary>
	/// The class lists IDisposable itself, so this hiding method is the one called through the
	/// interface. It restores the old working folder before deleting the temporary one, which
	/// Windows refuses to delete while it is current, and only then runs the base cleanup.
	/// </summary>
	public new void Dispose()
	{
		Directory.SetCurrentDirectory(home);
		Directory.Delete(dir, true);
		base.Dispose();
	}

	static void Do(string line) { EditorMode.Execute(line); }

	static Vector3 Pos(string path) { return Find(path).transform.position; }

	static string Names(string path)
	{
		Transform t = Find(path).transform;
		return string.Join(" ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name));
	}

	/// <summary>
	/// Endpoints must match exactly and in the given direction, from then to. A null color accepts
	/// any color, so the open-track check rejects a closing line of whatever color.
	/// </summary>
	static bool Line(Vector3 from, Vector3 to, Color? c = null)
	{
		return Host.Drawn.Any(d => d.kind == "line" && d.from == from && d.to == to && (c == null || d.color.Equals(c.Value)));
	}

	static bool Faces(string path, string target)
	{
		Transform t = Find(path).transform;
		return t.forward == (Pos(target) - t.position).normalized;
	}

	/// <summary>
	/// A file holds one entry per AI waypoint, separated by '|', and each entry holds speeds
	/// separated by '~'. For example, after Speed[1] of point 4 is set to 55, Speeds(0, 4) reads
	/// 70~55~70~70~70~70~70~70.
	/// </summary>
	static string Speeds(int route, int point) { return File.ReadAllText("Assets/WayPointData/R_AI_2_" + route + ".txt").Split('|')[point]; }

	[Fact]
	public void Job42_RouteNumberingAndGizmos()
	{
		// A copy of a control point dropped into the AI route: numbered, turned to the first point, its data stripped.
		GameObject copy = Scenes.Obj("copy", Find(R0 + "WayPointsAI"), typeof(WayPointData));
		copy.transform.position = new Vector3(45, 0, -5);
		Do("frame");
		// Route 0's AI group holds points 0 to 11, so the dropped copy takes the next number, 12.
		Assert.Equal("12", copy.name);
		Assert.Null(copy.GetComponent<WayPointData>());
		Assert.True(Faces(R0 + "WayPointsAI/12", R0 + "WayPointsAI/0"));
		string c = R0 + "WayPointsCntr/";
		Assert.True(Line(Pos(c + "0"), Pos(c + "1"), Red));
		Assert.True(Line(Pos(c + "11"), Pos(c + "0"), White));
		Assert.True(Line(Pos(R1 + "WayPointsCntr/5"), Pos(R1 + "WayPointsCntr/6"), new Color(0, 0, 1, 1)));
		Assert.Contains(Host.Drawn, d => d.kind == "sphere" && d.from == Pos(c + "0") && d.radius == 1);
		// An open track: no closing segment, the last five segments grey.
		Do("set /RoutesGroup SetLevelInfo LoopedTrack false");
		Assert.False(Line(Pos(c + "11"), Pos(c + "0")));
		Assert.True(Line(Pos(c + "6"), Pos(c + "7"), White));
		Assert.True(Line(Pos(c + "7"), Pos(c + "8"), Grey));
	}

	[Fact]
	public void Job43_InsertOrDeleteWayPointInEveryRoute()
	{
		Get<WayPointData>(R0 + "WayPointsCntr/2").TrackSurfaceID = TrackSurface.MudRoad;
		Get<WayPointData>(R0 + "WayPointsCntr/2").TrailTruck = true;
		Vector3 mid = Vector3.Lerp(Pos(R1 + "WayPointsOT_L/2"), Pos(R1 + "WayPointsOT_L/3"), 0.5f);
		Vector3 last = Pos(R1 + "WayPointsOT_L/11");
		// Inserting after centre point 2 adds a point to all four groups of both routes. The new
		// point is appended as the last child, named 12, yet it is placed midway between points 2
		// and 3 and takes point 2's data.
		Do("insert " + R0 + "WayPointsCntr/2");
		foreach (string g in Groups)
		{
			Assert.Equal(13, Find(R0 + g).transform.childCount);
			Assert.Equal(13, Find(R1 + g).transform.childCount);
		}
		Assert.True(mid == Pos(R1 + "WayPointsOT_L/12"));
		Assert.Equal(TrackSurface.MudRoad, Get<WayPointData>(R0 + "WayPointsCntr/12").TrackSurfaceID);
		Assert.True(Get<WayPointData>(R0 + "WayPointsCntr/12").TrailTruck);
		// Deleting that point 12 brings every group back to names 0 to 11 and leaves point 11
		// where it was.
		Do("delete " + R0 + "WayPointsCntr/12");
		foreach (string g in Groups)
		{
			Assert.Equal("0 1 2 3 4 5 6 7 8 9 10 11", Names(R0 + g));
			Assert.Equal("0 1 2 3 4 5 6 7 8 9 10 11", Names(R1 + g));
		}
		Assert.True(last == Pos(R1 + "WayPointsOT_L/11"));
	}

	[Fact]
	public void Job44_PerWayPointDataAndResetOffTrack()
	{
		WayPointData wp = Get<WayPointData>(R0 + "WayPointsCntr/5");
		wp.TrackSurfaceID = TrackSurface.IcyRoad;
		wp.OffTrackSurfaceID = OffTrackSurface.MudRoad;
		wp.ReplayCameraID = ReplayCamera.OverHeadCamera;
		wp.RecordBendData = 0.5f;
		wp.NitroDuration = 2;
		wp.OffTrackResetLeft = 3;
		wp.OffTrackResetRight = 4;
		Do("set " + R0 + "WayPointsCntr/5 WayPointData RidgeRanger true");
		Do("set " + R0 + "WayPointsCntr OffTrack DefaultLeft 6");
		Do("offtrack " + R0 + "WayPointsCntr 0");
		BuildSplineData b = EditorMode.Play()[0];
		Assert.Contains("Route_0 waypoint 5 CenterData 1,2,4,0,3,0.5,-1,3,6,4 NitroDataAI 1,0,0,0,0,0,0,0", output);
		Assert.Equal(new float[] { 6, 8 }, new[] { b.CenterData[0, 8], b.CenterData[0, 9] });
	}

	[Fact]
	public void Job45_DeathZonesAndPoints()
	{
		string zone = R0 + "WayPointsCntr/3/WayPointsD_L";
		// Zone point names run on from the waypoint that holds the zone and wrap past 11 to 0.
		Assert.Equal("3 4 5", Names(zone));
		Assert.Equal("10 11 0", Names(R0 + "WayPointsCntr/10/WayPointsD_R"));
		Assert.True(Line(Pos(zone + "/3"), Pos(zone + "/4"), Red));
		Assert.True(Faces(zone + "/5", zone + "/3"));
		Vector3 mid = Vector3.Lerp(Pos(zone + "/4"), Pos(zone + "/5"), 0.5f);
		// Death on point 4 adds point 6 to the zone, placed midway between the zone's points 4 and
		// 5.
		Do("death " + R0 + "WayPointsCntr/4");
		Assert.Equal("3 4 5 6", Names(zone));
		Assert.True(mid == Pos(zone + "/6"));
		// A new zone with no points yet: nothing to renumber, no error.
		Scenes.Obj("WayPointsD_R", Find(R0 + "WayPointsCntr/6"), typeof(DeathPointEditor), typeof(DeathSplineSettings));
		Do("frame");
		Assert.Empty(Host.Exceptions);
		Get<DeathSplineSettings>(zone).Method = method.UseTimer;
		BuildSplineData b = EditorMode.Play()[0];
		Assert.True(mid == b.DeathSplines[6, 0]);
		Assert.Equal(new float[] { 5, 2, 0, 1, 0, 6, 1, 3 }, Enumerable.Range(0, 8).Select(k => b.DeathSplinesData[6, 0, k]));
		Assert.Equal(new float[] { 5, 2, 1, 1, 1, 12, 0, 3 }, Enumerable.Range(0, 8).Select(k => b.DeathSplinesData[0, 1, k]));
		Assert.Equal(-1, b.DeathSplinesData[7, 0, 5]);
	}

	[Fact]
	public void Job46_CameraPath()
	{
		Assert.Equal("0 1 2 3 4", Names("/CameraPath"));
		Assert.True(Line(Pos("/CameraPath/3"), Pos("/CameraPath/4"), new Color(0.91f, 0.52f, 0.167f, 1)));
		Assert.False(Line(Pos("/CameraPath/4"), Pos("/CameraPath/0")));
		// The dropped node takes the next name, 5, turns to node 0 and is joined from node 4.
		Scenes.Obj("node", Find("/CameraPath")).transform.position = new Vector3(0, 5, 0);
		Do("frame");
		Assert.Equal("0 1 2 3 4 5", Names("/CameraPath"));
		Assert.True(Faces("/CameraPath/5", "/CameraPath/0"));
		Assert.True(Line(Pos("/CameraPath/4"), Pos("/CameraPath/5")));
	}

	[Fact]
	public void Job47_AISpeedFilesWrittenAndReadBack()
	{
		Get<AISpeed>(R0 + "WayPointsAI/4").Speed[1] = 55;
		Do("delete " + R0 + "WayPointsCntr/11");   // the routes' AI point count changes: both saved
		// Deleting centre point 11 leaves 11 AI points, so the file splits into 11 entries.
		Assert.Equal(11, File.ReadAllText("Assets/WayPointData/R_AI_2_0.txt").Split('|').Length);
		Assert.Equal("70~55~70~70~70~70~70~70", Speeds(0, 4));
		Assert.Equal("70~70~70~70~70~70~70~70", Speeds(1, 10));
		Get<AISpeed>(R0 + "WayPointsAI/4").Speed[1] = 10;
		Do("load");
		Assert.Equal(55, Get<AISpeed>(R0 + "WayPointsAI/4").Speed[1]);
		// The second route's field left empty: route 0 is still saved, and no error each frame.
		Set_AI_Data ai = Get<Set_AI_Data>("/RoutesGroup");
		GameObject route1 = ai.Route_1_AI;
		ai.Route_1_AI = null;
		Do("delete " + R0 + "WayPointsCntr/10");
		Assert.Equal(10, File.ReadAllText("Assets/WayPointData/R_AI_2_0.txt").Split('|').Length);
		Assert.Empty(Host.Exceptions);
		ai.Route_1_AI = route1;
		Get<AISpeed>(R1 + "WayPointsAI/2").Speed[0] = 30;
		Assert.False(EditorMode.Execute("quit"));   // the engine's OnApplicationQuit: Set_AI_Data saves both routes
		Assert.StartsWith("30~", Speeds(1, 2));
	}

	[Fact]
	public void Job48_ResetOrCopyAISpeedsBetweenRoutes()
	{
		string ai = R0 + "WayPointsAI";
		Assert.Equal("Copy RidgeRanger AI Data to Route_1", Get<ResetRecordSpeed>(ai).CopyData);
		Do("set " + ai + " ResetRecordSpeed VehicleToReset Grizzly");
		Do("set " + ai + " ResetRecordSpeed ResetSpeed 60");
		// Reset sets Speed[2] of all 12 AI points to 60, which is the third value of each file
		// entry, and the copy label follows the chosen vehicle.
		Do("reset " + ai);
		Assert.Equal("Copy Grizzly AI Data to Route_1", Get<ResetRecordSpeed>(ai).CopyData);
		Assert.All(Enumerable.Range(0, 12), i => Assert.Equal(60, Get<AISpeed>(ai + "/" + i).Speed[2]));
		Assert.Equal("70~70~60~70~70~70~70~70", Speeds(0, 11));
		Do("set " + R1 + "WayPointsAI ResetRecordSpeed LockGrizzly True");
		// While route 1 is locked for Grizzly, the copy is refused with a warning and route 1
		// keeps 70. Once unlocked, the copy gives 60 and route 1's file is saved.
		Do("copy " + ai);
		Assert.Contains("warning: Grizzly  on Route_1 is Locked, Copy Faied", output);
		Assert.Equal(70, Get<AISpeed>(R1 + "WayPointsAI/3").Speed[2]);
		Do("set " + R1 + "WayPointsAI ResetRecordSpeed LockGrizzly False");
		Do("copy " + ai);
		Assert.Equal(60, Get<AISpeed>(R1 + "WayPointsAI/3").Speed[2]);
		Assert.Equal("70~70~60~70~70~70~70~70", Speeds(1, 3));
	}

	[Fact]
	public void Job49_RecordAISpeedsByDriving()
	{
		// `-- record 0`: race 0 played in the editor, the recorder's flag set; the AI drives car 0.
		Host.Reset();
		EditorMode.Record("0");
		// Record_AI is cleared in finally even when an assertion fails, so the flag set by
		// recording does not carry into later tests.
		try
		{
			Run(9);
			Assert.True(GlobalSettings.Record_AI && GlobalSettings.StartRace);
			Assert.Null(Host.Find("/RoutesGroup/Route_1/WayPointsAI"));
			VehicleController car = Get<VehicleController>("/0");
			ProcessWayPoint way = car.GetComponent<ProcessWayPoint>();
			while (way.cdID[2] != 10) Run(0.02f);
			// Off the outer edge at waypoint 10 (moved, at its speed): the two AI waypoints behind get its MPH - 3.
			car.transform.position *= 1 + (Scenes.RouteHalfWidth + 6) / Scenes.RouteRadius;
			// Scaling the position by 1 + (RouteHalfWidth + 6) / RouteRadius moves a car at
			// RouteRadius from the origin out to RouteRadius + RouteHalfWidth + 6. The speed is
			// read right after the move, to compare with the recorded values.
			float mph = car.MPH;
			Run(16);
			Assert.Contains("new fast lap", output);
			EditorMode.Quit();
			float[] speeds = File.ReadAllText("Assets/WayPointData/R_AI_0_0.txt").Split('|').Select(p => float.Parse(p.Split('~')[0])).ToArray();
			// Exactly two entries fall below the default 70, and each must lie between MPH - 6 and
			// MPH - 2, a margin around MPH - 3.
			Assert.Equal(2, speeds.Count(v => v < 70));
			Assert.All(speeds.Where(v => v < 70), v => Assert.InRange(v, mph - 6, mph - 2));
		}
		finally { GlobalSettings.Record_AI = false; }
	}

	[Fact]
	public void Job50_Ruler()
	{
		// The child's name gives the length of its line to the origin. From (30, 0, 40) that is
		// √(900 + 1600) = 50; after the move to (1.2, 0, 3.4) it is √(1.44 + 11.56) ≈ 3.606, shown
		// as 3.6.
		Assert.Equal("50", Names("/Ruler"));
		Assert.True(Line(new Vector3(30, 0, 40), Vector3.zero, Grey));
		Do("move /Ruler/50 1.2 0 3.4");
		Assert.Equal("3.6", Names("/Ruler"));
	}

	[Fact]
	public void Editor_ChallengeSpeedsHaveTheirOwnFile_AndAMissingFileChangesNothing()
	{
		Host.Reset();
		// Challenge_2 keeps its AI speeds in C_AI_2_0.txt. With no file yet, load only logs a
		// message and keeps the 40, and save then writes it.
		EditorMode.Open("Challenge_2");
		Get<AISpeed>(R0 + "WayPointsAI/0").Speed[0] = 40;
		Do("load");
		Assert.Contains("The file could not be read or is not set", output);
		Assert.Equal(40, Get<AISpeed>(R0 + "WayPointsAI/0").Speed[0]);
		Do("save");
		Assert.StartsWith("40~70~", File.ReadAllText("Assets/WayPointData/C_AI_2_0.txt"));
	}
}
