// Stands in for NGUI's UICamera (turns touches into OnPress/OnClick messages); the game only reads how
// many touches are down. The host sets it when it delivers touches.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static int touchCount { get; set; }
}
