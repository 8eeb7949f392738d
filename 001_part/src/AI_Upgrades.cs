/*
 * Sets the tuning of a vehicle from upgrade levels. For AI cars, a five-slot level row is taken
 * from the easy, medium or difficult table, chosen by GlobalSettings.LevelDifficulty and indexed
 * by the current race. When AI speeds are being recorded, the difficult row is always used. Each
 * slot's level then selects values from GlobalSettings.UpgradeData for this vehicle, which are
 * written into VehicleController and SurfaceManger. Player cars disable the component before any
 * tuning is applied unless recording is on. Parse2DArray and SetOutPut offer another way to fill
 * UpgradeOutput from a nested script array.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class AI_Upgrades : MonoBehaviour
{
	private GlobalSettings globalSettings;

	private VehicleController vehicleController;

	private SurfaceManger surfaceManger;

	private int[] OwnVehicleUpgrade = new int[5];

	private int[] CurrentVehicleUpgrade = new int[5];

	/// <summary>
	/// Each table has eight rows, one per CurrentRace, and five columns, one per upgrade slot. Easy
	/// rows are all level 0.
	/// </summary>
	private int[][] EasyRaceUpgrade = new int[8][]
	{
		new int[5],
		new int[5],
		new int[5],
		new int[5],
		new int[5],
		new int[5],
		new int[5],
		new int[5]
	};

	/// <summary>
	/// Medium raises the first three slots, 0 to 2, to level 1.
	/// </summary>
	private int[][] MediumRaceUpgrade = new int[8][]
	{
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 },
		new int[5] { 1, 1, 1, 0, 0 }
	};

	/// <summary>
	/// Difficult puts every slot at level 1.
	/// </summary>
	private int[][] DifficultRaceUpgrade = new int[8][]
	{
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 },
		new int[5] { 1, 1, 1, 1, 1 }
	};

	[HideInInspector]
	public int[] UpgradeOutput;

	public virtual void Parse2DArray(UnityScript.Lang.Array SetUpgrade, int LevelID)
	{
		UnityScript.Lang.Array upgradeRow = new UnityScript.Lang.Array();
		// Takes row LevelID of a nested array, coercing it when needed, and copies its first five
		// entries into UpgradeOutput.
		object value = SetUpgrade[LevelID];
		if (!(value is UnityScript.Lang.Array))
		{
			value = RuntimeServices.Coerce(value, typeof(UnityScript.Lang.Array));
		}
		upgradeRow = (UnityScript.Lang.Array)value;
		SetOutPut(upgradeRow);
	}

	public virtual void SetOutPut(UnityScript.Lang.Array Upgrade)
	{
		UpgradeOutput = new int[5];
		for (int i = 0; i < 5; i++)
		{
			// Each entry must unbox to an int. The row must hold at least five entries.
			UpgradeOutput[i] = RuntimeServices.UnboxInt32(Upgrade[i]);
		}
	}

	public virtual void Awake()
	{
		if (GlobalSettings.isGUI)
		{
			Object.DestroyImmediate(this);
		}
		// The default output is level 1 for slot 3 and level 0 for the others; Start overwrites
		// this for AI cars.
		UpgradeOutput = new int[5];
		UpgradeOutput[3] = 1;
	}

	public virtual void Start()
	{
		surfaceManger = (SurfaceManger)transform.GetComponent(typeof(SurfaceManger));
		vehicleController = (VehicleController)transform.GetComponent(typeof(VehicleController));
		if (Object.FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings)Object.FindObjectOfType(typeof(GlobalSettings));
		}
		// Column 2 of each UpgradeStatus entry is read for this vehicle and for the chosen player
		// vehicle.
		for (int i = 0; i < 5; i++)
		{
			OwnVehicleUpgrade[i] = GlobalSettings.UpgradeStatus[vehicleController.vehicleID][i][2];
			CurrentVehicleUpgrade[i] = GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][i][2];
		}
		if (!GlobalSettings.Record_AI)
		{
			if (vehicleController.PlayerCar)
			{
				enabled = false;
				return;
			}
			// A difficulty other than 0, 1 or 2 leaves the defaults from Awake in place.
			if (GlobalSettings.LevelDifficulty == 0)
			{
				for (int j = 0; j < 5; j++)
				{
					UpgradeOutput[j] = EasyRaceUpgrade[GlobalSettings.CurrentRace][j];
				}
			}
			if (GlobalSettings.LevelDifficulty == 1)
			{
				for (int k = 0; k < 5; k++)
				{
					UpgradeOutput[k] = MediumRaceUpgrade[GlobalSettings.CurrentRace][k];
				}
			}
			if (GlobalSettings.LevelDifficulty == 2)
			{
				for (int l = 0; l < 5; l++)
				{
					UpgradeOutput[l] = DifficultRaceUpgrade[GlobalSettings.CurrentRace][l];
				}
			}
		}
		else
		{
			for (int m = 0; m < 5; m++)
			{
				UpgradeOutput[m] = DifficultRaceUpgrade[GlobalSettings.CurrentRace][m];
			}
		}
		// Slot 0 supplies six values, settings 0 to 5. Slot 1 supplies brake force and slot 2
		// supplies two friction stiffnesses.
		vehicleController.CG = RuntimeServices.UnboxSingle(GetUpGradeData(0, 0, UpgradeOutput[0]));
		vehicleController.CGz = RuntimeServices.UnboxSingle(GetUpGradeData(0, 1, UpgradeOutput[0]));
		vehicleController.AntiRollStrengh = RuntimeServices.UnboxSingle(GetUpGradeData(0, 2, UpgradeOutput[0]));
		vehicleController.SuspensionStiffness = RuntimeServices.UnboxInt32(GetUpGradeData(0, 3, UpgradeOutput[0]));
		vehicleController.SuspensionDamping = RuntimeServices.UnboxInt32(GetUpGradeData(0, 4, UpgradeOutput[0]));
		vehicleController.AngularDrag = RuntimeServices.UnboxSingle(GetUpGradeData(0, 5, UpgradeOutput[0]));
		vehicleController.brake_max = RuntimeServices.UnboxSingle(GetUpGradeData(1, 0, UpgradeOutput[1]));
		vehicleController.ForwardStiffness = RuntimeServices.UnboxSingle(GetUpGradeData(2, 0, UpgradeOutput[2]));
		vehicleController.SidewaysStiffness = RuntimeServices.UnboxSingle(GetUpGradeData(2, 1, UpgradeOutput[2]));
		// The surface defaults take the upgraded stiffness, so surface friction starts from the
		// tuned values.
		surfaceManger.DefaultForwardFriction = vehicleController.ForwardStiffness;
		surfaceManger.DefaultSideWaysFriction = vehicleController.SidewaysStiffness;
		// Slot 3 supplies only setting 1, and slot 4 supplies engine torque.
		vehicleController.TorqueBoost = RuntimeServices.UnboxSingle(GetUpGradeData(3, 1, UpgradeOutput[3]));
		vehicleController.EngineTorque = RuntimeServices.UnboxSingle(GetUpGradeData(4, 0, UpgradeOutput[4]));
		// A per-vehicle, per-race and per-difficulty torque offset is added on top of the upgraded
		// torque.
		vehicleController.EngineTorque += GlobalSettings.TorqueOffset[vehicleController.vehicleID][GlobalSettings.CurrentRace][GlobalSettings.LevelDifficulty];
	}

	public virtual object GetUpGradeData(int upgradeID, int settingID, int upgradeStatus)
	{
		UnityScript.Lang.Array upgradeLevels = new UnityScript.Lang.Array();
		UnityScript.Lang.Array settings = new UnityScript.Lang.Array();
		object result = null;
		// UpgradeData[vehicle][upgradeID] holds one settings array per level.
		object levelsValue = globalSettings.UpgradeData[vehicleController.vehicleID][upgradeID];
		if (!(levelsValue is UnityScript.Lang.Array))
		{
			levelsValue = RuntimeServices.Coerce(levelsValue, typeof(UnityScript.Lang.Array));
		}
		upgradeLevels = (UnityScript.Lang.Array)levelsValue;
		for (int i = 0; i < upgradeLevels.length; i++)
		{
			// The level is chosen by UpgradeOutput[upgradeID]. If no level has that index,
			// settings stays empty and the method returns null.
			if (i != UpgradeOutput[upgradeID])
			{
				continue;
			}
			object settingsValue = upgradeLevels[i];
			if (!(settingsValue is UnityScript.Lang.Array))
			{
				settingsValue = RuntimeServices.Coerce(settingsValue, typeof(UnityScript.Lang.Array));
			}
			settings = (UnityScript.Lang.Array)settingsValue;
			break;
		}
		for (int j = 0; j < settings.length; j++)
		{
			// A level holding a single value returns that value for every settingID. For example,
			// with UpgradeOutput[0]=1 and settingID 3, the result is UpgradeData[v][0][1][3].
			if (settings.length == 1)
			{
				settingID = 0;
			}
			if (j == settingID)
			{
				result = settings[j];
				break;
			}
		}
		return result;
	}
}
