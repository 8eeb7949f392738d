/*
 * Fades the renderer's material alpha from its value at fade start to alpha over time seconds,
 * measured by wall clock. It then sets the exact final alpha and removes itself. Changing alpha or
 * time restarts the fade from the current alpha.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class AlphaTweenObj : MonoBehaviour
{
	public float time;

	public float alpha;

	public float timer;

	private float timeCheck;

	private float alphaCheck;

	private float LastAlpha;

	private DateTime fadeStart;

	public AlphaTweenObj()
	{
		// The -1 values never equal real settings, so the first LateUpdate always captures a
		// starting alpha.
		timeCheck = -1f;
		alphaCheck = -1f;
	}

	public virtual void LateUpdate()
	{
		if (alphaCheck != alpha || timeCheck != time)
		{
			LastAlpha = renderer.material.color.a;
			alphaCheck = alpha;
			timeCheck = time;
			fadeStart = DateTime.UtcNow;
		}
		if (!(timer > 1f))
		{
			// Timer is the fraction of time elapsed. Lerp clamps it, so a value past 1 cannot
			// overshoot.
			timer = (float)((DateTime.UtcNow - fadeStart).TotalSeconds / time);
			float newAlpha = Mathf.Lerp(LastAlpha, alpha, timer);
			Color color = renderer.material.color;
			color.a = newAlpha;
			renderer.material.color = color;
		}
		else
		{
			Color finalColor = renderer.material.color;
			finalColor.a = alpha;
			renderer.material.color = finalColor;
			Object.DestroyImmediate(this);
		}
	}
}
