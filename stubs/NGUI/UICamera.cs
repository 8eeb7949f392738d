// Stands in for NGUI's UICamera (turns touches into OnPress/OnClick messages); the game only reads how
// many touches are down: it stays 0, as the host delivers one touch at a time.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static int touchCount;
}
