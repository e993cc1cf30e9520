// Stand-in for NGUI's UILabel (not the real library): keeps its text and look; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] bool mApplyGradient;

	/// <summary>The text shown; null becomes empty, as in NGUI.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { mApplyGradient = value; }
	}
}
