/*
 * Spins its object about the negative Z axis at 200 degrees per second, scaled by Time.deltaTime.
 */
using UnityEngine;

[System.Serializable]
public class RotateConnectIcon : MonoBehaviour{
	public void Update (){
		transform.Rotate(-Vector3.forward * (200 * Time.deltaTime));
	}
}
