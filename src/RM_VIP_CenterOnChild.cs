using UnityEngine;
using System.Collections.Generic;


public class RM_VIP_CenterOnChild : UICenterOnChild
{
	//控制vip按钮是否可以点击
	private RM_VIPController act;

	private void Awake()
	{
		// Expects RM_VIPController exactly four parents up. Moving this object in the hierarchy
		// leaves act pointing at the wrong object or null.
		act = transform.parent.parent.parent.parent.GetComponent<RM_VIPController>();
	}
	
	/// <summary>
	/// Centres the active child nearest the panel centre, then refreshes the controller's page
	/// buttons so they follow drags as well as clicks.
	/// </summary>
	public override void Recenter ()
	{
		if (mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

			if (mScrollView == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) +
				                 " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			
			if ((bool)mScrollView)
			{
				mScrollView.centerOnChild = this;
				mScrollView.onDragFinished = OnDragFinished;
			}
			
			if (mScrollView.horizontalScrollBar != null)
			{
				mScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;
			}
			
			if (mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
		
		if (mScrollView.panel == null) return;
		
		Transform trans = transform;
		
		// Nothing to center on
		if (trans.childCount == 0) return;
		
		// Calculate the panel's center in world coordinates
		Vector3[] corners = mScrollView.panel.worldCorners;
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
		
		// Offset this value by the momentum
		Vector3 m = mScrollView.currentMomentum * mScrollView.momentumAmount;
		Vector3 v = NGUIMath.SpringDampen(ref m, 9f, 2f);
		// The momentum shift lets a flick pick the page it is heading for, not the one under the
		// centre now.
		Vector3 pickingPoint = panelCenter - v * 0.01f;
		
		float min = float.MaxValue;
		Transform closest = null;
		int closestIndex = 0;
		
		for (int i = 0, childCount = trans.childCount; i < childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			
			if (!t.gameObject.activeInHierarchy)
			{
				continue;
			}
			
			float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);
			
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
				closestIndex = i;
			}
		}

		// Next page threshold
		if (nextPageThreshold > 0f && UICamera.currentTouch != null &&
		    mCenteredObject != null && mCenteredObject.transform == trans.GetChild(closestIndex))
		{
			Vector2 totalDrag = UICamera.currentTouch.totalDelta;
			float totalInfluence = 0f;
			switch (mScrollView.movement)
			{
			case UIScrollView.Movement.Horizontal:
				totalInfluence = totalDrag.x;
				break;
				
			case UIScrollView.Movement.Vertical:
				totalInfluence = totalDrag.y;
				break;
				
			default:
				totalInfluence = totalDrag.magnitude;
				break;
			}
			
			if (Mathf.Abs(totalInfluence) > nextPageThreshold)
			{
				UIGrid grid = GetComponent<UIGrid>();
				
				// Paging needs a sorted grid
				if (grid != null && grid.sorting !=  UIGrid.Sorting.None )
				{
					List<Transform> list = grid.GetChildList();
					closestIndex = list.IndexOf(closest);

					if (totalInfluence > nextPageThreshold)
					{
						if (closestIndex > 0)
						{
							closest = list[closestIndex - 1];
						}
						else
						{
							closest = list[0];
						}
					}
					else if (totalInfluence < -nextPageThreshold)
					{
						if (closestIndex < list.Count - 1)
						{
							closest = list[closestIndex + 1];
						}
						else
						{
							closest = list[list.Count - 1];
						}
					}
				}
				else
				{
					Debug.LogWarning("Next Page Threshold requires a sorted UIGrid in order to work properly", this);
				}
			}
		}
		
		CenterOn(closest, panelCenter);

		act.checkInfoBtn ();
	}
}
