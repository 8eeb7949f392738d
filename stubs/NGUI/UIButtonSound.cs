// Stands in for NGUI's UIButtonSound (plays a click sound on a button); here it keeps volume and pitch.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public float volume = 1f;
	public float pitch = 1f;
}
