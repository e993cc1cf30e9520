// Stand-in for NGUI's UIInput (not the real library): a text field. Its value is shown on its
// label (the label's first text when empty); a change runs the onChange list with UIInput.current
// set. Typing is setting value.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static public UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	string mDefaultText;
	bool mDoInit = true;

	void Init()
	{
		if (!mDoInit || label == null)
			return;
		mDoInit = false;
		mDefaultText = label.text;
	}

	void Start()
	{
		Init();
	}

	public string value
	{
		get
		{
			if (mDoInit) Init();
			return mValue ?? "";
		}
		set
		{
			if (mDoInit) Init();
			if (value == null) value = "";
			if (this.value == value)
				return;
			mValue = value;
			if (label != null)
				label.text = string.IsNullOrEmpty(value) ? mDefaultText : value;
			UIInput before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}
