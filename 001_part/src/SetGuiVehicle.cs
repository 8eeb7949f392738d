using System;
using UnityEngine;

[System.Serializable]
public class SetGuiVehicle : MonoBehaviour
{
	VehicleController	vehicleController;
	GlobalFunctions		GlobalFunctions;

	public new virtual void Start(){	
		// Strips the physics, camera points, wheel colliders and sounds so the vehicle is only for
		// display.
		if(GlobalSettings.isGUI){
				DestroyImmediate(rigidbody);
				DestroyImmediate(collider);

				DestroyImmediate(GlobalFunctions.FindTransform(transform,"PointLookAt").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"CamBonnet").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"CamwheelLeft").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"CheckDir").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"OTLookAT").gameObject);
					
					
					GameObject 	pTrans	= transform.GetChild(0).gameObject;
		
					int colliders;
					
					for(colliders = 0; colliders < pTrans.transform.childCount; colliders++){
						GameObject childColliders = pTrans.transform.GetChild(colliders).gameObject;
							if((childColliders != null)&&(childColliders.name == "ColliderFL")) DestroyImmediate(childColliders);
							if((childColliders != null)&&(childColliders.name == "ColliderFR")) DestroyImmediate(childColliders);
							if((childColliders != null)&&(childColliders.name == "ColliderRL")) DestroyImmediate(childColliders);
							if((childColliders != null)&&(childColliders.name == "ColliderRR")) DestroyImmediate(childColliders);
							// DestroyImmediate shifts the remaining children down, so the index is
							// stepped back to avoid skipping one.
							if(childColliders == null) colliders--;
					}
					
					// This assumes at least two AudioSources on the vehicle.
					Component[] sources = GetComponents(typeof(AudioSource));
						Destroy(sources[0]);
						Destroy(sources[1]);
		}
		
	}
}
