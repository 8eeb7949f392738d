/*
 * Marks its GameObject with DontDestroyOnLoad so it survives scene loads.
 */
using UnityEngine;

[System.Serializable]
public class Preserve : MonoBehaviour{
	public void Awake () {
		DontDestroyOnLoad (transform.gameObject);
	}
}
