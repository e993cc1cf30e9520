// Stand-in for NGUI's TypewriterEffect (not the real library): shows its label's text a few
// characters at a time, charsPerSecond of them each second, then the whole text.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText = "";
	int mCurrentOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	/// <summary>Starts typing the label's current text again from its first character.</summary>
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
	}

	void Update()
	{
		if (!mActive)
			return;
		if (mReset)
		{
			mCurrentOffset = 0;
			mNextChar = 0f;
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
		}
		float delay = 1f / Mathf.Max(1, charsPerSecond);
		while (mCurrentOffset < mFullText.Length && mNextChar <= Time.realtimeSinceStartup)
		{
			++mCurrentOffset;
			mNextChar = (mNextChar == 0f ? Time.realtimeSinceStartup : mNextChar) + delay;
		}
		if (mLabel == null)
			return;
		if (mCurrentOffset >= mFullText.Length)
		{
			mLabel.text = mFullText;
			mActive = false;
		}
		else
			mLabel.text = mFullText.Substring(0, mCurrentOffset);
	}
}
