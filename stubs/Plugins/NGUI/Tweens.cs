// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenScale): run from -> to over duration in the frame loop, then onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;

	protected abstract void OnUpdate(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	// a zero duration jumps to the end value at once, without onFinished (as NGUI does)
	protected void CheckInstant()
	{
		if (duration > 0f) return;
		OnUpdate(1f);
		enabled = false;
	}

	public void PlayForward() { enabled = true; }

	protected void Update()
	{
		// Only a single forward play on Time.deltaTime; NGUI's tweens by default ignore time scale
		// and also support delay, loop and ping-pong.
		mFactor = duration > 0f ? Mathf.Clamp(mFactor + Time.deltaTime / duration, 0f, 1f) : 1f;
		OnUpdate(mFactor);
		if (mFactor < 1f) return;
		enabled = false;
		// callbacks may restart this tween and add to onFinished: run the old list, then keep it
		var list = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(list);
		foreach (var d in list)
			if (d != null && !onFinished.Contains(d)) onFinished.Add(d);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get { var r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { var r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float f) { value = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.CheckInstant();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color value
	{
		get { var w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { var w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float f)
	{
		value = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.CheckInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var comp = Begin<TweenScale>(go, duration);
		comp.from = comp.transform.localScale;
		comp.to = scale;
		comp.CheckInstant();
		return comp;
	}
}
