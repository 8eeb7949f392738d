/*
 * Awake stores every child in routes and publishes the BuildSplineData of the children named
 * Route_0 and Route_1 through static fields for other code to reach.
 */
using System;
using UnityEngine;

[Serializable]
public class Routes : MonoBehaviour
{
	GameObject[] 	routes;
	GameObject 		RoutesObj;
	[NonSerialized]	static	public 	BuildSplineData	Route_0;
	[NonSerialized]	static	public 	BuildSplineData	Route_1;
	[NonSerialized]	static	public 	BuildSplineData	Route_2;
		

		
	public new virtual void Awake(){
			routes		= new GameObject[transform.childCount];
		for(int i = 0; i <transform.childCount;i++){
			routes[i] = transform.GetChild(i).gameObject;
		
					// If no child has one of these names, that static field is left unchanged.
					if(routes[i].name == "Route_0")Route_0 = (BuildSplineData)routes[i].GetComponent(typeof (BuildSplineData));
					if(routes[i].name == "Route_1")Route_1 = (BuildSplineData)routes[i].GetComponent(typeof (BuildSplineData));
			
		}
	}
}
