// Stand-in for NGUI's UIButton (not the real library): a tap runs its onClick list; enabling or
// disabling it switches its collider and shows the normal or disabled sprite and color on its
// target widget at once.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	static public UIButton current;

	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] Color mDefaultColor = Color.white;
	bool mInitDone;

	void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null)
			mDefaultColor = w.color;
		UISprite sprite = tweenTarget.GetComponent<UISprite>();
		if (sprite != null && string.IsNullOrEmpty(mNormalSprite))
			mNormalSprite = sprite.spriteName;
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (isEnabled)
				SetSprite(value);
		}
	}

	/// <summary>A button with a collider is enabled while the collider is; one without, while the
	/// component is.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value)
				return;
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
			SetState(value);
		}
	}

	void SetState(bool isOn)
	{
		if (!mInitDone) OnInit();
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null)
			w.color = isOn ? mDefaultColor : disabledColor;
		SetSprite(isOn || string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite);
	}

	void SetSprite(string sp)
	{
		UISprite sprite = tweenTarget.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sp))
			sprite.spriteName = sp;
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}
