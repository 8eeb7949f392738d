using UnityEngine;

public class SnapPoint: MonoBehaviour {

	// Use this for initialization
	public void Start () {
	
	}
	
	public void snap () {
	
	}
}
