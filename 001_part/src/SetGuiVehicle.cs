/*
 * In GUI mode, Start strips a vehicle to a display model by removing its rigidbody, its collider,
 * five named helper objects, the four wheel colliders under its first child and its first two
 * audio sources; outside GUI mode it does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SetGuiVehicle : MonoBehaviour
{
	VehicleController	vehicleController;
	GlobalFunctions		GlobalFunctions;

	public new virtual void Start(){	
		if(GlobalSettings.isGUI){
				DestroyImmediate(rigidbody);
				DestroyImmediate(collider);

				DestroyImmediate(GlobalFunctions.FindTransform(transform,"PointLookAt").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"CamBonnet").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"CamwheelLeft").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"CheckDir").gameObject);
				DestroyImmediate(GlobalFunctions.FindTransform(transform,"OTLookAT").gameObject);
					
					
					GameObject 	colliderParent	= transform.GetChild(0).gameObject;
		
					int i;
					
					for(i = 0; i < colliderParent.transform.childCount; i++){
						GameObject child = colliderParent.transform.GetChild(i).gameObject;
							if((child != null)&&(child.name == "ColliderFL")) DestroyImmediate(child);
							if((child != null)&&(child.name == "ColliderFR")) DestroyImmediate(child);
							if((child != null)&&(child.name == "ColliderRL")) DestroyImmediate(child);
							if((child != null)&&(child.name == "ColliderRR")) DestroyImmediate(child);
							// DestroyImmediate removes the child at once and it then compares
							// equal to null, so the next child has moved into index i; stepping
							// back makes the loop re-read that index.
							if(child == null) i--;
					}
					
					// At least two AudioSource components are required here.
					Component[] sources = GetComponents(typeof(AudioSource));
						Destroy(sources[0]);
						Destroy(sources[1]);
		}
		
	}
}
