/*
 * Applies stored upgrade levels to player 0's vehicle at start. Start finds the scene's
 * GlobalSettings and vehicle array. When GetUpgrades is set, it fills the controller's handling
 * values from GetUpgradeData, keyed by upgrade group and setting index, and damage is always taken
 * from the static per-vehicle table. GetUpgradeData asks GetUpgradeStatus for the installed level
 * and reads that level's values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SetUpGrades : MonoBehaviour
{
						GlobalFunctions		GlobalFunctions;
						GlobalSettings		globalSettings;
						InGameVehicleArray	inGameVehicleArray;
						VehicleController	vehicleController;
						SurfaceManger		surfaceManger;
						PlayerSteering		playerSteering;
						
						GameObject			Player_0;		
	public	bool				GetUpgrades;
	
	public new virtual void Start(){	
		if(FindObjectOfType (typeof(GlobalSettings)))globalSettings = (GlobalSettings)FindObjectOfType (typeof(GlobalSettings));
		if(FindObjectOfType (typeof(InGameVehicleArray)))inGameVehicleArray = (InGameVehicleArray)FindObjectOfType (typeof(InGameVehicleArray));
		
		       Player_0	= (GameObject)inGameVehicleArray.Vehicles[0];

		vehicleController = (VehicleController)Player_0.transform.GetComponent(typeof (VehicleController));
		surfaceManger     = (SurfaceManger)Player_0.transform.GetComponent(typeof (SurfaceManger));
		playerSteering	  = (PlayerSteering)transform.GetComponent(typeof (PlayerSteering));
		
		// Group 0 holds six motion settings, 1 brakes, 2 tires, 3 torque boost, and 4 engine
		// torque and top speed.
		if(GetUpgrades){ 
			//Motion
			vehicleController.CG						= Convert.ToSingle(GetUpgradeData(0,0));
			vehicleController.CGz						= Convert.ToSingle(GetUpgradeData(0,1));
			vehicleController.AntiRollStrengh			= Convert.ToSingle(GetUpgradeData(0,2));
			vehicleController.SuspensionStiffness		= Convert.ToInt32(GetUpgradeData(0,3));		
			vehicleController.SuspensionDamping			= Convert.ToInt32(GetUpgradeData(0,4));	
			vehicleController.AngularDrag				= Convert.ToSingle(GetUpgradeData(0,5));	

			//Brakes
			vehicleController.brake_max					= Convert.ToSingle(GetUpgradeData(1,0));	

			//Tires
			vehicleController.ForwardStiffness			= Convert.ToSingle(GetUpgradeData(2,0));	
			vehicleController.SidewaysStiffness			= Convert.ToSingle(GetUpgradeData(2,1));	

			// The surface defaults copy the tire values just set, so these lines must stay after
			// them.
			surfaceManger.DefaultForwardFriction     	= vehicleController.ForwardStiffness;
			surfaceManger.DefaultSideWaysFriction    	= vehicleController.SidewaysStiffness; 			
			//Motor
			vehicleController.TorqueBoost	  			= Convert.ToSingle(GetUpgradeData(3,0));	
			vehicleController.EngineTorque				= Convert.ToSingle(GetUpgradeData(4,0));	
			vehicleController.MaxSpeed					= Convert.ToSingle(GetUpgradeData(4,1));	

		}	

		vehicleController.Damage					= GlobalSettings.DamageData[GlobalSettings.VehicleChoice];	
	}

	
	public virtual object GetUpgradeStatus( int upgradeID ){
		UnityScript.Lang.Array currentStatusData = new UnityScript.Lang.Array();
		object	enabledFlag	= null;
		object	returnData	= null;
		
			// The status record for the chosen vehicle and upgrade is read by position: element 2
			// is the enable flag and element 3 the level.
			currentStatusData = (UnityScript.Lang.Array)(System.Array)GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][upgradeID];
			for(int i = 0; i < currentStatusData.length; i++ ){
				if(i == 2)enabledFlag 	= currentStatusData[i];
				// A flag other than 1 gives 0, and a record shorter than four elements leaves
				// null, which Convert.ToInt32 in the caller turns into 0.
				if(i == 3)if(enabledFlag != null && Convert.ToDouble(enabledFlag) == 1){returnData = currentStatusData[i];}else{returnData = 0;}
			}
		return returnData;
	}
	
	public virtual object GetUpgradeData( int upgradeID, int settingID ){
		// A disabled upgrade therefore reads the same as level 0.
		int level			= Convert.ToInt32(GetUpgradeStatus(upgradeID));
		
		UnityScript.Lang.Array dataSets 		= new UnityScript.Lang.Array();
		UnityScript.Lang.Array dataSet  		= new UnityScript.Lang.Array();
		object	returnData = null;
			// UpgradeData comes from the GlobalSettings instance found in Start, so Start must run
			// before any call.
			dataSets 				= (UnityScript.Lang.Array)globalSettings.UpgradeData[GlobalSettings.VehicleChoice][upgradeID];
			for(int i = 0; i < dataSets.length; i++ ){
				// A level past the end leaves dataSet as the empty array made above.
				if(i == level){
					dataSet    = (UnityScript.Lang.Array)dataSets[i];
					break;
				}
			}
			for(int i = 0; i < dataSet.length; i++ ){
				// A one-value set serves every settingID: a level holding just [x] gives x for
				// both (4,0) and (4,1), while [a, b] gives a and b.
				if(dataSet.length == 1)settingID = 0;
				if(i == settingID){
					returnData = dataSet[i];
					break;
				}
			}
		// This is null when level or settingID is out of range, which makes Convert return 0.
		return returnData;
		
	}
}
