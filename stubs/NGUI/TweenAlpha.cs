// Stands in for NGUI's TweenAlpha: fades the alpha of the UIWidget on its object over time. An object
// without a widget keeps the alpha on the tween itself (the `alpha` property).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;

	/// <summary>The alpha being tweened: the widget's if the object has one, else the tween's own.</summary>
	public float alpha
	{
		get
		{
			UIWidget w = Widget();
			return w != null ? w.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget w = Widget();
			if (w != null) w.alpha = value;
		}
	}

	UIWidget Widget()
	{
		return (UIWidget)GetComponent(typeof(UIWidget));
	}

	protected override void Apply(float f)
	{
		alpha = f >= 1f ? to : from + (to - from) * f;
	}

	/// <summary>Fades the object's alpha from where it is now to the given alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = (TweenAlpha)go.GetComponent(typeof(TweenAlpha));
		if (tween == null) tween = (TweenAlpha)go.AddComponent(typeof(TweenAlpha));
		tween.from = tween.alpha;
		tween.to = alpha;
		tween.Play(duration);
		return tween;
	}
}
