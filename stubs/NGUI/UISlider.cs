// Stands in for NGUI's UISlider: a slider (or progress bar); here it keeps the value, 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// <summary>The slider's position, kept within 0..1 as a slider's range is.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
