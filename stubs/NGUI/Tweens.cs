// Stand-in for NGUI's TweenPosition, TweenAlpha, TweenScale and TweenRotation (not the real
// library): each runs its value from `from` to `to` (see UITweener); Begin(go, duration, to)
// starts one from the object's current value.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.FinishAtOnce();
		return comp;
	}
}

/// <summary>Tweens the alpha of the widget or panel on the object (or in its children), else of
/// its renderer's material.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = Rect();
			if (rect != null)
				return rect.alpha;
			Renderer ren = GetComponent<Renderer>();
			return ren != null ? ren.material.color.a : 1f;
		}
		set
		{
			UIRect rect = Rect();
			if (rect != null)
			{
				rect.alpha = value;
				return;
			}
			Renderer ren = GetComponent<Renderer>();
			if (ren != null)
			{
				Color c = ren.material.color;
				c.a = value;
				ren.material.color = c;
			}
		}
	}

	UIRect Rect()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect == null && GetComponent<Renderer>() == null)
			rect = GetComponentInChildren<UIRect>();
		return rect;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	static public TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.FinishAtOnce();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	static public TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.FinishAtOnce();
		return comp;
	}
}

/// <summary>Tweens the local rotation through the Euler angles from `from` to `to`.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(new Vector3(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor)));
	}
}
