// Stands in for NGUI's UIImageButton (a button that swaps sprites on hover/press); the game only looks
// the component up, so it has no members here.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
