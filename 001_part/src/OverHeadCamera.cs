/*
 * Keeps this camera, while enabled, above the first vehicle in the scene's vehicle array, looking
 * straight down and turning with the vehicle's heading.
 */
using UnityEngine;

[System.Serializable]
public class OverHeadCamera : MonoBehaviour
{
	private GameObject Player;
	private Camera thisCamera;
	private InGameVehicleArray inGameVehicleArray;
	
	 
	void  Start ()
	{			
		if(FindObjectOfType(typeof (InGameVehicleArray)))
			inGameVehicleArray = FindObjectOfType(typeof (InGameVehicleArray)) as InGameVehicleArray;
			
		Player = inGameVehicleArray.Vehicles[0] as GameObject;
		
		thisCamera = transform.GetComponent (typeof (Camera)) as Camera;
	}
	
	void LateUpdate () 
	{
		if(thisCamera.enabled)
		{
			// Ten units above: a vehicle at (3, 2, 5) puts the camera at (3, 12, 5).
			transform.position = new Vector3 (Player.transform.position.x, Player.transform.position.y + 10, Player.transform.position.z);			
			// Pitch 90 looks straight down; copying yaw keeps the vehicle's forward toward screen
			// top.
			transform.rotation = Quaternion.Euler(90, Player.transform.eulerAngles.y, 0);
		}
	}	
}
