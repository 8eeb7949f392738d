/*
 * Runs in edit mode as well as play mode to maintain per-waypoint AI speed tables on two routes.
 * Each frame it works out from the parent's name which route this is and which is the other, and
 * builds a label for the selected vehicle. Copy pushes that vehicle's speeds into the other route,
 * and Reset sets them to ResetSpeed on this route. Both skip the work when the relevant lock flag
 * is set, and otherwise finish with ArrayToTxt, which writes a route's speeds to a text file.
 */
using System;
using UnityEngine;
using System.IO;

[System.Serializable]
[ExecuteInEditMode]
public class ResetRecordSpeed : MonoBehaviour
{
			SetLevelInfo    setLevelInfo;
			ResetRecordSpeed resetRecordSpeed;

	public	float		ResetSpeed		= 70;	
	public	bool		LockRidgeRanger;
	public	bool		LockTrailTruck;
	public	bool		LockGrizzly;
	public	bool		LockRockRascal;
	public	vehicleToReset		VehicleToReset;
	public	int					RouteID;

	[HideInInspector]	
	public	string		CopyData;
	[HideInInspector]	
	public	int				CopyTo;
	

	public new virtual void Update(){		
		// Any parent name other than Route_0 is treated as route 1, with route 0 as the copy
		// target.
		if((transform.parent).name == "Route_0"){
			CopyTo = 1;
			RouteID = 0;
		}else{
			CopyTo = 0;	
			RouteID = 1;
		}
	                  	 // Enum value 0 gets the RidgeRanger label; CopyData only labels the
	                  	 // action and is not read by Copy.
	                  	 if((int)VehicleToReset == 0)				 CopyData = "Copy RidgeRanger AI Data to Route_" + CopyTo;
						 if(VehicleToReset == vehicleToReset.TrailTruck)		CopyData = "Copy TrailTruck AI Data to Route_" + CopyTo;
						 if(VehicleToReset == vehicleToReset.Grizzly)		CopyData = "Copy Grizzly AI Data to Route_" + CopyTo;
						 if(VehicleToReset == vehicleToReset.RockRascal)		CopyData = "Copy RockRascal AI Data to Route_" + CopyTo;
	}
	

	public virtual void Copy(){
		GameObject 	targetRoute	= GameObject.Find("/RoutesGroup/Route_" + CopyTo + "/WayPointsAI");			  	 
					// Locks are read from the target route's component, so a lock there protects
					// that route from incoming copies.
					resetRecordSpeed = (ResetRecordSpeed)targetRoute.GetComponent(typeof(ResetRecordSpeed));
													
			if((resetRecordSpeed.LockRidgeRanger)&&((int)VehicleToReset == 0)){
				Debug.LogWarning("RidgeRanger on Route_"+ CopyTo + " is Locked, Copy Faied");
				
			}else if((resetRecordSpeed.LockTrailTruck)&&(VehicleToReset == vehicleToReset.TrailTruck)){
				Debug.LogWarning("TrailTruck on Route_"+ CopyTo + " is Locked, Copy Faied");

			}else if((resetRecordSpeed.LockGrizzly)&&(VehicleToReset == vehicleToReset.Grizzly)){
				Debug.LogWarning("Grizzly  on Route_"+ CopyTo + " is Locked, Copy Faied");

			}else if((resetRecordSpeed.LockRockRascal)&&(VehicleToReset == vehicleToReset.RockRascal)){
				Debug.LogWarning("RockRascal on Route_"+ CopyTo + " is Locked, Copy Faied");

			}else{
						AISpeed				AIs;
						AISpeed				targetSpeed;	
						float[,]			speed;

					GameObject firstChild	= transform.GetChild(0).gameObject;
					AIs					= (AISpeed)firstChild.transform.GetComponent(typeof(AISpeed));
					speed				= (float[,])Array.CreateInstance(typeof(float),transform.childCount, AIs.Speed.Length);
					
					for(int i = 0; i < transform.childCount; i++){
						GameObject childGo = transform.GetChild(i).gameObject;
						
						// Waypoints are paired by child index, so the target route needs at least
						// as many children as this one.
						GameObject targetChild	=  targetRoute.transform.GetChild(i).gameObject;
					
						AIs = (AISpeed)childGo.transform.GetComponent(typeof(AISpeed));
						targetSpeed   = (AISpeed)targetChild.transform.GetComponent(typeof(AISpeed));
						
						// Only the selected vehicle's column changes; Speed is indexed by the enum
						// value, so each array needs an entry for it.
						targetSpeed.Speed[(int)VehicleToReset] = AIs.Speed[(int)VehicleToReset];
					}	
						ArrayToTxt(CopyTo);
			}
	}
	
	/// <summary>
	/// Checks this object's own locks, then sets the selected vehicle's speed to ResetSpeed on
	/// every child waypoint.
	/// </summary>
	public virtual void Reset(){
		if((LockRidgeRanger)&&((int)VehicleToReset == 0))return;
		if((LockTrailTruck)&&(VehicleToReset == vehicleToReset.TrailTruck))return;
		if((LockGrizzly)&&(VehicleToReset == vehicleToReset.Grizzly))return;
		if((LockRockRascal)&&(VehicleToReset == vehicleToReset.RockRascal))return;
		
			AISpeed				AIs;	
					for(int i = 0; i < transform.childCount; i++){
						GameObject childGo = transform.GetChild(i).gameObject;
						
						AIs = (AISpeed)childGo.transform.GetComponent(typeof(AISpeed));
						AIs.Speed[(int)VehicleToReset] = ResetSpeed;
						
	                }
	                ArrayToTxt(RouteID);
	}
	
	public virtual void ArrayToTxt(int routeID){
		// SetLevelInfo must sit on the root object, since its LevelID goes into the file name.
		setLevelInfo = (SetLevelInfo)transform.root.gameObject.GetComponent(typeof(SetLevelInfo));
		             GameObject 	route	= GameObject.Find("/RoutesGroup/Route_" + routeID + "/WayPointsAI");
	             		AISpeed				waypointSpeed;
						string				fileText = null;
				int childCount = transform.childCount;
				
						GameObject[]            waypoints = new GameObject[childCount];
						// This object's child count sets how many children of the route are read,
						// also when routeID names the other route.
						for(int k = 0; k < childCount; k++)waypoints[k] = route.transform.GetChild(k).gameObject;
						waypoints = (GameObject[])GlobalFunctions.sortArray(waypoints,true).ToBuiltin(typeof(GameObject));
						
						// Walking from last to first while prepending keeps the sorted order: two
						// waypoints with Speed arrays {70, 60} and {50, 40} give the text
						// 70~60|50~40.
						for (int j = childCount; j > 0; j--){
									GameObject waypoint = waypoints[j - 1].transform.gameObject;
									
									waypointSpeed        = (AISpeed)waypoint.GetComponent(typeof(AISpeed));
					
									var speedText = "";
										for(int l = waypointSpeed.Speed.Length; l > 0; l--){
											speedText = waypointSpeed.Speed[l - 1] + "~" + speedText;
										}
			
									// Drops the trailing ~ left by the loop above.
									speedText = speedText.Substring(0,speedText.Length -1);

								fileText = speedText + "|" + fileText;

						}
						
								// Removes the last character, which lets the null that fileText
								// started as end up adding nothing.
								fileText = fileText.Substring(0,fileText.Length - 1);
								
								
								// Each write replaces the previous contents of that route's file.
								StreamWriter sw = new StreamWriter("Assets/WayPointData/R_AI_" + (setLevelInfo.LevelID) + "_" + (routeID) + ".txt");
								sw.Write(fileText);
								sw.Close();

	}
}
