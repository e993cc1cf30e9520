// Stand-in for NGUI's UIWrapContent (not the real library): a recycled list. On Start its children
// are placed itemSize apart (downward for a vertical scroll view, rightward for a horizontal one)
// and each is filled through UpdateItem; when the panel's clip offset moves, a child that leaves
// the visible window is moved to the other end (if that row lies within minIndex..maxIndex) and
// filled again.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	public int minIndex;
	public int maxIndex;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mPanel != null)
			mPanel.onClipMove = OnMove;
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel)
	{
		WrapContent();
	}

	/// <summary>Finds the scroll view; without one the list is laid out vertically.</summary>
	protected void CacheScrollView()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		mHorizontal = mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal;
	}

	/// <summary>Orders the children by position, places them itemSize apart and fills each.</summary>
	public void SortBasedOnScrollMovement()
	{
		CacheScrollView();
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i)
			mChildren.Add(mTrans.GetChild(i));
		if (mHorizontal)
			mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else
			mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>Moves the children that left the panel's window to the other end and fills them.</summary>
	public void WrapContent()
	{
		if (mTrans == null)
			CacheScrollView();
		if (mPanel == null)
		{
			if (mFirstTime)
				for (int i = 0; i < mChildren.Count; ++i)
					UpdateItem(mChildren[i], i);
			return;
		}
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = mPanel.worldCorners;
		Vector3 center = Vector3.Lerp(mTrans.InverseTransformPoint(corners[0]), mTrans.InverseTransformPoint(corners[2]), 0.5f);
		int axis = mHorizontal ? 0 : 1;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			float distance = t.localPosition[axis] - center[axis];
			if (distance < -extents || distance > extents)
			{
				Vector3 pos = t.localPosition;
				pos[axis] += distance < 0f ? extents * 2f : -extents * 2f;
				int realIndex = Mathf.RoundToInt(pos[axis] / itemSize);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					UpdateItem(t, i);
				}
			}
			else if (mFirstTime)
				UpdateItem(t, i);
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
	}
}
