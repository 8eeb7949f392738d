// Stands in for NGUI's TweenScale: scales its object's transform (localScale) over time.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void Apply(float f)
	{
		transform.localScale = f >= 1f ? to : new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
	}

	/// <summary>Scales the object from its scale now to the given scale over duration seconds.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = (TweenScale)go.GetComponent(typeof(TweenScale));
		if (tween == null) tween = (TweenScale)go.AddComponent(typeof(TweenScale));
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Play(duration);
		return tween;
	}
}
