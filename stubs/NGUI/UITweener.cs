// Stands in for NGUI's UITweener: the base of the tweens. A tween moves a value linearly from `from` to
// `to` over `duration` seconds of real frame time (it ignores the time scale, as NGUI's do), one step per
// Update, and disables itself when it arrives. It only runs while its object is active and it is enabled, as in NGUI.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration;
	float mElapsed;

	/// <summary>Starts over with the given duration; 0 or less applies the end value at once.</summary>
	protected void Play(float seconds)
	{
		duration = seconds;
		mElapsed = 0f;
		if (duration <= 0f)
		{
			Apply(1f);
			enabled = false;
		}
		else
		{
			Apply(0f);
			enabled = true;
		}
	}

	public virtual void Update()
	{
		mElapsed += Time.realDelta;
		float f = duration > 0f ? mElapsed / duration : 1f;
		if (f > 1f) f = 1f;
		if (f < 0f) f = 0f;
		Apply(f);
		if (f >= 1f) enabled = false;
	}

	/// <summary>Sets the tweened value for a factor between 0 and 1.</summary>
	protected abstract void Apply(float f);
}
