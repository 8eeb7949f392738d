using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's global state: settings, progress, economy and race flags (static, so they live
/// through level loads and hold their defaults before any Awake), the constant tables, and per
/// scene the UI component lists and curves (instance). One GlobalSettings is built first in
/// every scene; its Awake loads the saved state from PlayerPrefs, with defaults for every
/// missing key.
/// </summary>
[Serializable]
public class GlobalSettings : MonoBehaviour
{
	// Vehicles (RidgeRanger, TrailTruck, Grizzly, RockRascal), skins shared by all vehicles,
	// races (the Top 10 board has one tab per race) and upgrade rows (0 suspension, 1 brakes,
	// 2 tyres, 3 nitro, 4 motor, 5 repair).
	private const int Vehicles = 4;
	private const int Skins = 4;
	private const int Races = 4;
	private const int UpgradeRows = 6;

	// Starting bank (ResetBank caps the bank at these values).
	private const int StartPoints = 1500;
	private const int StartStars = 15;

	// ---------- sound ----------
	public static float SFX = 1;
	public static float SFXVal = 1;
	public static float Mvolume = 0.7f;
	public static float MvolumeVal = 0.7f;
	// [0], [1], [2] effects, [3] the wind heard when dead.
	public static AudioClip[] SoundFX = new AudioClip[]
	{
		new AudioClip("SoundFX_0", 1f),
		new AudioClip("SoundFX_1", 1f),
		new AudioClip("SoundFX_2", 1f),
		new AudioClip("SoundFX_3", 5f)
	};
	public static AudioClip[] SoundsTracks = new AudioClip[]
	{
		new AudioClip("SoundTrack_0", 120f),
		new AudioClip("SoundTrack_1", 120f),
		new AudioClip("SoundTrack_2", 120f),
		new AudioClip("SoundTrack_3", 120f),
		new AudioClip("SoundTrack_4", 120f),
		new AudioClip("SoundTrack_5", 120f)
	};
	public static bool StopSound;

	// ---------- graphics, controls, cameras ----------
	public static int GrapicQuality = 1;
	public static int GrapicQualityTemp = 1;
	// 0 on-screen buttons, 1 tilt.
	public static int TouchSteer;
	public static int TouchSteerTemp;
	// Slider value 0..1 per vehicle.
	public static float[] SteeringSensitivity = DefaultSteeringSensitivity();
	public static float SteeringSensitivityTemp = 0.5f;
	// 0 follow, 1 bonnet, 2 left wheel, 3 overhead.
	public static int CameraChoice;
	public static Camera CameraCurrent;
	public static float ReplayCameraChoice;
	public static float FOVcurrent = 1;

	// ---------- scene and race flow ----------
	public static bool isGUI;
	public static bool isPaused;
	public static bool RaceSreenOn;
	public static bool GUIini;
	public static bool StartRace;
	public static bool FinishRace;
	public static bool FirstStart;
	public static bool ReStartRace;
	public static bool PlayerDead;
	public static bool InFade;
	public static bool ToGUI;
	public static bool ToNext;
	public static bool Replay;
	public static bool Record_AI;
	public static bool newVechicle;
	public static bool newSkin;

	// ---------- countdown and laps ----------
	public static int CountDown = 3;
	// Seconds of the intro camera pan before the count.
	public static float PreCountDown = 3;
	// Seconds before the count on a restart or the next race (no intro pan).
	public static float NoIntroPreCountDown = 0;
	public static int LapAmount = 3;
	public static int[] SetRaceLapNo = new int[] { 3, 3, 3, 3 };
	// 1 makes every race a single lap.
	public static int SingleLap;

	// ---------- races and economy ----------
	public static int NoOfRaces = Races;
	public static int CurrentRace;
	public static int RaceProgress;
	public static int RaceChoice;
	// Stays at -1 until a race is picked.
	public static int RaceChoiceTemp = -1;
	// One entry per race plus one: the code reads the entry after the current race, and after the
	// last race that extra entry stands for going round to the first race again (locked, free,
	// titled like race 0).
	public static int[] RaceLocked = DefaultRaceLocked();
	public static int[] RaceValues = new int[] { 0, 2000, 4000, 6000, 0 };
	public static string[] RaceTitles = new string[] { "Race 1", "Race 2", "Race 3", "Race 4", "Race 1" };
	public static string CurrentLevelTitle = "Race 1";
	// Prize money [race][difficulty][finishing place].
	public static float[][][] RacePoints = new float[][][]
	{
		new float[][] { new float[] { 1000, 600, 300, 100 }, new float[] { 1500, 900, 450, 150 }, new float[] { 2000, 1200, 600, 200 } },
		new float[][] { new float[] { 1500, 900, 450, 150 }, new float[] { 2250, 1350, 675, 225 }, new float[] { 3000, 1800, 900, 300 } },
		new float[][] { new float[] { 2000, 1200, 600, 200 }, new float[] { 3000, 1800, 900, 300 }, new float[] { 4000, 2400, 1200, 400 } },
		new float[][] { new float[] { 2500, 1500, 750, 250 }, new float[] { 3750, 2250, 1125, 375 }, new float[] { 5000, 3000, 1500, 500 } }
	};
	public static int PlayerPoints = StartPoints;
	public static int PlayerStars = StartStars;
	public static string InstallID = string.Empty;
	// [0] is the player; [1..3] the rivals.
	public static string[] DriverNames = new string[] { "Driver 1", "Mud Max", "Gravel Gus", "Dusty Rita" };

	// ---------- difficulty ----------
	// 0 easy, 1 medium, 2 difficult.
	public static int LevelDifficulty;
	public static int LevelDifficultyTemp;
	// Engine torque added to a rival [vehicle][race][difficulty].
	public static float[][][] TorqueOffset = DefaultTorqueOffset();

	// ---------- vehicles, skins, upgrades, damage ----------
	public static int VehicleChoice;
	// 1 locked, 0 unlocked.
	public static int[] VehicleLocked = DefaultVehicleLocked();
	public static int SkinChoice;
	public static int[] SkinLocked = DefaultSkinLocked();
	// Health 0..100 per vehicle.
	public static float[] DamageData = DefaultDamageData();
	// [vehicle][row][0 price, 1 bought, 2 enabled, 3 level]; row 5 is the repair.
	public static int[][][] UpgradeStatus = DefaultUpgradeStatus();
	public static float[] UpgradeReplayStatus = new float[5];

	// ---------- replay ----------
	public static string ReplayID = string.Empty;
	public static int ReplayDifficulty;
	public static int ReplayVehicleID;
	public static float[] RaceReplayDifficulty = new float[Races];
	public static float[] RaceReplayVehicleID = new float[Races];

	// ---------- per-scene UI component lists ----------
	public UnityScript.Lang.Array MainScreenComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array DifficultyComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array SelectRaceComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array SettingsComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array UpgradesComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array BackOnTrackComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array DeathComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array BuyDollarsComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array BuyErrorComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array BuyComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array BuyStarsComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array OkCancelComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array QuitCancelComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array SlowConnectComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array Top10TabComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array Top10TabLables = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array HelpComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array Top10Components = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array SplashScreenComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array SplashComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array UGToggleComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array VehicleComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array SkinComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array LoadingComponets = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array DeathImntComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array RaceEndComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array GoToDollarsComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array PauseComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array RepairVehicleComponents = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array ResetComponents = new UnityScript.Lang.Array();

	// ---------- upgrades data and curves ----------
	// [vehicle][upgrade row 0..4] = Array of levels (0 stock, 1 upgraded); each level an Array of
	// numbers: 0 [CG, CGz, AntiRollStrengh, SuspensionStiffness, SuspensionDamping, AngularDrag],
	// 1 [brake_max], 2 [ForwardStiffness, SidewaysStiffness], 3 [TorqueBoost],
	// 4 [EngineTorque, MaxSpeed].
	public UnityScript.Lang.Array[] UpgradeData = DefaultUpgradeData();
	// Level per upgrade row, seeded by the upgrade buttons.
	public int[] UpgradeLevel = new int[UpgradeRows];
	// Volume slider 0..1 to volume 0..1.
	public AnimationCurve SoundEval = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0, 1f, 1f), new Keyframe(1, 1, 1f, 1f) });
	// Death ramp 0..1 (two seconds) to the car's drag.
	public AnimationCurve DeathDrag = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0.5f, 0f, 0f), new Keyframe(1, 10, 0f, 0f) });
	// Speed lost above the crash threshold (mph) to damage points.
	public AnimationCurve VehicleColStrength = new AnimationCurve(new Keyframe[] { new Keyframe(0, 1, 0.45f, 0.45f), new Keyframe(20, 10, 0.6f, 0.6f), new Keyframe(60, 40, 0.75f, 0.75f) });
	// Steering -1..1 to steering input -1..1.
	public AnimationCurve SteerCurve = new AnimationCurve(new Keyframe[] { new Keyframe(-1, -1, 1f, 1f), new Keyframe(0, 0, 1f, 1f), new Keyframe(1, 1, 1f, 1f) });
	// Steering sensitivity slider 0..1 to the steering rate.
	public AnimationCurve steeringSensitivity = new AnimationCurve(new Keyframe[] { new Keyframe(0, 2, 4f, 4f), new Keyframe(1, 6, 4f, 4f) });

	public virtual void Awake()
	{
		// Flags that only mean something while leaving the previous scene (a death included: quitting
		// from the death screen leaves it set), and the time scale a replay camera may have slowed
		// (nothing else restores it when a replay ends or is left).
		Time.timeScale = 1;
		PlayerDead = false;
		StopSound = false;
		ToGUI = false;
		ToNext = false;
		InFade = false;
		isPaused = false;
		LoadSaved();
	}

	/// <summary>
	/// Reads every saved value, with the first-start default for each missing key.
	/// </summary>
	private void LoadSaved()
	{
		PlayerPoints = GlobalFunctions.GetSecureInt("PlayerP", StartPoints);
		PlayerStars = GlobalFunctions.GetSecureInt("PlayerS", StartStars);
		VehicleChoice = Math.Clamp(GlobalFunctions.GetSecureInt("VehicleChoice", 0), 0, Vehicles - 1);
		SkinChoice = Math.Clamp(GlobalFunctions.GetSecureInt("SkinChoice", 0), 0, Skins - 1);
		RaceProgress = GlobalFunctions.GetSecureInt("RaceProgress", 0);
		DriverNames[0] = GlobalFunctions.GetB64String("DriverName", "Driver 1");

		VehicleLocked = LoadInts("VLock", DefaultVehicleLocked(), true);
		SkinLocked = LoadInts("SLock", DefaultSkinLocked(), true);
		RaceLocked = LoadInts("RLock", DefaultRaceLocked(), true);
		RaceLocked[Races] = 1;
		DamageData = LoadFloats("DamageData", DefaultDamageData(), true);
		SteeringSensitivity = LoadFloats("SteeringSensitivity", DefaultSteeringSensitivity(), false);
		RaceReplayDifficulty = LoadFloats("RRepDiff", new float[Races], false);
		RaceReplayVehicleID = LoadFloats("RRepVeh", new float[Races], false);
		UpgradePrefs("upgrades", true);

		CameraChoice = PlayerPrefs.GetInt("CameraChoice", 0);
		MvolumeVal = PlayerPrefs.GetFloat("Mvoleval", 0.7f);
		SFXVal = PlayerPrefs.GetFloat("SFXeval", 1f);
		Mvolume = SoundEval.Evaluate(MvolumeVal);
		SFX = SoundEval.Evaluate(SFXVal);
		TouchSteer = TouchSteerTemp = PlayerPrefs.GetInt("TouchSteer", 0);
		GrapicQuality = GrapicQualityTemp = PlayerPrefs.GetInt("GrapicQuality", 1);
		QualitySettings.SetQualityLevel(GrapicQuality, true);
		LevelDifficulty = LevelDifficultyTemp = PlayerPrefs.GetInt("LevelDifficulty", 0);

		InstallID = PlayerPrefs.GetString("InstallID", string.Empty);
		if (InstallID == string.Empty)
		{
			InstallID = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString("InstallID", InstallID);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// load false: saves UpgradeStatus under key (as one secure list of numbers, vehicle by
	/// vehicle, row by row). load true: reads it back; a missing or damaged value gives the
	/// defaults.
	/// </summary>
	public virtual void UpgradePrefs(string key, bool load)
	{
		if (!load)
		{
			UnityScript.Lang.Array flat = new UnityScript.Lang.Array();
			for (int v = 0; v < UpgradeStatus.Length; v++)
				for (int r = 0; r < UpgradeStatus[v].Length; r++)
					for (int k = 0; k < UpgradeStatus[v][r].Length; k++)
						flat.Add(UpgradeStatus[v][r][k]);
			GlobalFunctions.SaveArray(key, flat, true);
			return;
		}
		int[][][] status = DefaultUpgradeStatus();
		UnityScript.Lang.Array defaults = new UnityScript.Lang.Array();
		for (int v = 0; v < Vehicles; v++)
			for (int r = 0; r < UpgradeRows; r++)
				for (int k = 0; k < 4; k++)
					defaults.Add(status[v][r][k]);
		int[] saved = (int[])GlobalFunctions.SetArray(key, defaults, true).ToBuiltin(typeof(int));
		if (saved.Length == defaults.length)
		{
			int i = 0;
			for (int v = 0; v < Vehicles; v++)
				for (int r = 0; r < UpgradeRows; r++)
					for (int k = 0; k < 4; k++)
						status[v][r][k] = saved[i++];
		}
		UpgradeStatus = status;
	}

	/// <summary>
	/// Re-checks the lock arrays and saves them. The first vehicle, skin and race are always
	/// available (race 0 is unlocked free by its first press, so it may stay 1), the entry after
	/// the last race stays locked, and once every race is unlocked all vehicles and skins are
	/// unlocked too (this runs after every purchase and when the last race is unlocked).
	/// </summary>
	public virtual void CheckAllUnlock()
	{
		VehicleLocked[0] = 0;
		SkinLocked[0] = 0;
		RaceLocked[Races] = 1;
		bool allRaces = true;
		for (int i = 0; i < Races; i++)
			if (RaceLocked[i] != 0)
				allRaces = false;
		if (allRaces)
		{
			for (int i = 0; i < VehicleLocked.Length; i++)
				VehicleLocked[i] = 0;
			for (int i = 0; i < SkinLocked.Length; i++)
				SkinLocked[i] = 0;
		}
		GlobalFunctions.SaveArray("VLock", VehicleLocked, true);
		GlobalFunctions.SaveArray("SLock", SkinLocked, true);
		GlobalFunctions.SaveArray("RLock", RaceLocked, true);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Puts the progress back to the first start: bank, race progress, locks, upgrades, damage and
	/// the chosen vehicle and skin, in memory and in PlayerPrefs (saved). Settings, the driver
	/// name and the replays are kept.
	/// </summary>
	public virtual void GameReset()
	{
		PlayerPoints = StartPoints;
		PlayerStars = StartStars;
		RaceProgress = 0;
		CurrentRace = 0;
		VehicleChoice = 0;
		SkinChoice = 0;
		VehicleLocked = DefaultVehicleLocked();
		SkinLocked = DefaultSkinLocked();
		RaceLocked = DefaultRaceLocked();
		DamageData = DefaultDamageData();
		UpgradeStatus = DefaultUpgradeStatus();
		newVechicle = false;
		newSkin = false;
		SteeringSensitivityTemp = SteeringSensitivity[VehicleChoice];

		GlobalFunctions.SetSecureInt("PlayerP", PlayerPoints);
		GlobalFunctions.SetSecureInt("PlayerS", PlayerStars);
		GlobalFunctions.SetSecureInt("RaceProgress", RaceProgress);
		GlobalFunctions.SetSecureInt("VehicleChoice", VehicleChoice);
		GlobalFunctions.SetSecureInt("SkinChoice", SkinChoice);
		GlobalFunctions.SaveArray("VLock", VehicleLocked, true);
		GlobalFunctions.SaveArray("SLock", SkinLocked, true);
		GlobalFunctions.SaveArray("RLock", RaceLocked, true);
		GlobalFunctions.SaveArray("DamageData", DamageData, true);
		UpgradePrefs("upgrades", false);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sends the driver's name to the stats page, as the other stats calls do.
	/// </summary>
	public virtual IEnumerator UpdatePlayeName(string name)
	{
		string url = "http://stats.example/php/rocky4x4Stats.php?ID=" + InstallID;
		WWWForm form = new WWWForm();
		form.AddField("pass", "YOUR_STATS_PASSWORD");
		form.AddField("name", name);
		// Best effort: the answer and any error are ignored.
		yield return new WWW(url, form);
	}

	// ---------- loading helpers ----------

	private static int[] LoadInts(string key, int[] defaults, bool secure)
	{
		int[] loaded = (int[])GlobalFunctions.SetArray(key, defaults, secure).ToBuiltin(typeof(int));
		return Fit(loaded, defaults);
	}

	private static float[] LoadFloats(string key, float[] defaults, bool secure)
	{
		float[] loaded = (float[])GlobalFunctions.SetArray(key, defaults, secure).ToBuiltin(typeof(float));
		return Fit(loaded, defaults);
	}

	// A saved array of another length keeps its values where they fit; the rest are defaults.
	private static T[] Fit<T>(T[] loaded, T[] defaults)
	{
		if (loaded.Length == defaults.Length)
			return loaded;
		T[] result = (T[])defaults.Clone();
		System.Array.Copy(loaded, result, Math.Min(loaded.Length, result.Length));
		return result;
	}

	// ---------- first-start defaults ----------

	private static int[] DefaultVehicleLocked()
	{
		return new int[] { 0, 1, 1, 1 };
	}

	private static int[] DefaultSkinLocked()
	{
		return new int[] { 0, 1, 1, 1 };
	}

	// Race 0 is unlocked free by its first press (SelectRace); the extra last entry stays locked.
	private static int[] DefaultRaceLocked()
	{
		return new int[] { 1, 1, 1, 1, 1 };
	}

	private static float[] DefaultDamageData()
	{
		return new float[] { 100, 100, 100, 100 };
	}

	private static float[] DefaultSteeringSensitivity()
	{
		return new float[] { 0.5f, 0.5f, 0.5f, 0.5f };
	}

	private static float[][][] DefaultTorqueOffset()
	{
		// The same for every vehicle: [race][easy, medium, difficult].
		float[][][] offset = new float[Vehicles][][];
		for (int v = 0; v < Vehicles; v++)
			offset[v] = new float[][]
			{
				new float[] { 0, 20, 40 },
				new float[] { 0, 30, 60 },
				new float[] { 0, 40, 80 },
				new float[] { 0, 50, 100 }
			};
		return offset;
	}

	private static int[][][] DefaultUpgradeStatus()
	{
		// [price, bought, enabled, level] for suspension, brakes, tyres, nitro, motor, repair.
		return new int[][][]
		{
			new int[][] { new int[] { 1500, 0, 0, 0 }, new int[] { 1000, 0, 0, 0 }, new int[] { 1200, 0, 0, 0 }, new int[] { 2500, 0, 0, 0 }, new int[] { 3000, 0, 0, 0 }, new int[] { 0, 0, 0, 0 } },
			new int[][] { new int[] { 1800, 0, 0, 0 }, new int[] { 1200, 0, 0, 0 }, new int[] { 1400, 0, 0, 0 }, new int[] { 3000, 0, 0, 0 }, new int[] { 3500, 0, 0, 0 }, new int[] { 0, 0, 0, 0 } },
			new int[][] { new int[] { 2100, 0, 0, 0 }, new int[] { 1400, 0, 0, 0 }, new int[] { 1600, 0, 0, 0 }, new int[] { 3500, 0, 0, 0 }, new int[] { 4000, 0, 0, 0 }, new int[] { 0, 0, 0, 0 } },
			new int[][] { new int[] { 2400, 0, 0, 0 }, new int[] { 1600, 0, 0, 0 }, new int[] { 1800, 0, 0, 0 }, new int[] { 4000, 0, 0, 0 }, new int[] { 4500, 0, 0, 0 }, new int[] { 0, 0, 0, 0 } }
		};
	}

	private static UnityScript.Lang.Array[] DefaultUpgradeData()
	{
		// Level 0 is VehicleController's stock setup; level 1 the upgraded part. The vehicles
		// differ in their motor only.
		float[][] motor = new float[][]
		{
			new float[] { 600, 140, 700, 155 },
			new float[] { 650, 135, 750, 150 },
			new float[] { 700, 130, 800, 145 },
			new float[] { 620, 145, 720, 160 }
		};
		UnityScript.Lang.Array[] data = new UnityScript.Lang.Array[Vehicles];
		for (int v = 0; v < Vehicles; v++)
		{
			data[v] = new UnityScript.Lang.Array(
				Levels(new UnityScript.Lang.Array(0.2f, 0.2f, 5000f, 1000, 80, 0.05f), new UnityScript.Lang.Array(0.15f, 0.2f, 7000f, 1200, 100, 0.1f)),
				Levels(new UnityScript.Lang.Array(100f), new UnityScript.Lang.Array(140f)),
				Levels(new UnityScript.Lang.Array(0.06f, 0.012f), new UnityScript.Lang.Array(0.07f, 0.015f)),
				Levels(new UnityScript.Lang.Array(100f), new UnityScript.Lang.Array(200f)),
				Levels(new UnityScript.Lang.Array(motor[v][0], motor[v][1]), new UnityScript.Lang.Array(motor[v][2], motor[v][3])));
		}
		return data;
	}

	private static UnityScript.Lang.Array Levels(UnityScript.Lang.Array stock, UnityScript.Lang.Array upgraded)
	{
		return new UnityScript.Lang.Array(stock, upgraded);
	}
}
