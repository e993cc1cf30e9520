// Stand-in for NGUI's UICenterOnChild (not the real library): centres the scroll view on the child
// nearest the panel's centre (Recenter) or on a given child (CenterOn), moving the panel with
// SpringPanel, and remembers the centred child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public float nextPageThreshold;
	public SpringPanel.OnFinished onFinished;
	public OnCenterCallback onCenter;

	protected UIScrollView mScrollView;
	// Public, not protected: RM_Activity sets it before CenterOn.
	[HideInInspector] public GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	public virtual void Start()
	{
		Recenter();
	}

	protected void OnDragFinished()
	{
		if (enabled)
			Recenter();
	}

	/// <summary>Centres on the active child nearest the panel's centre.</summary>
	public virtual void Recenter()
	{
		if (mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (mScrollView == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			mScrollView.centerOnChild = this;
			mScrollView.onDragFinished = OnDragFinished;
		}
		if (mScrollView.panel == null)
			return;
		Vector3[] corners = mScrollView.panel.worldCorners;
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
		float min = float.MaxValue;
		Transform closest = null;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy)
				continue;
			float sqrDist = Vector3.SqrMagnitude(t.position - panelCenter);
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}
		CenterOn(closest, panelCenter);
	}

	/// <summary>Moves the panel so that the target sits on panelCenter. Without a scroll view and
	/// panel there is nothing to move: the target counts as centred at once.</summary>
	protected void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target != null && mScrollView != null && mScrollView.panel != null)
		{
			Transform panelTrans = mScrollView.panel.cachedTransform;
			mCenteredObject = target.gameObject;
			Vector3 localOffset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
			if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
			if (!mScrollView.canMoveVertically) localOffset.y = 0f;
			localOffset.z = 0f;
			SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
		}
		else
		{
			mCenteredObject = target != null ? target.gameObject : null;
			if (target != null && onFinished != null)
				onFinished();
		}
		if (onCenter != null)
			onCenter(mCenteredObject);
	}

	/// <summary>Centres on the given child.</summary>
	public void CenterOn(Transform target)
	{
		if (mScrollView != null && mScrollView.panel != null)
		{
			Vector3[] corners = mScrollView.panel.worldCorners;
			CenterOn(target, (corners[2] + corners[0]) * 0.5f);
		}
		else
			CenterOn(target, Vector3.zero);
	}
}
