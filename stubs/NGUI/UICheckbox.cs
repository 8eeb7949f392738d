// Stands in for NGUI 2.x's UICheckbox (a toggle); here it keeps whether it is checked.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked { get; set; }
}
