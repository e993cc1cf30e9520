/*
 * Extends the NGUI UICenterOnChild to center the scroll view on the active child nearest the
 * panel's momentum-adjusted center. If a drag passes nextPageThreshold while that child is already
 * centered, it steps to the neighbouring entry of a sorted UIGrid instead. After centering it asks
 * the RM_Activity found four parents up to run checkInfoBtn, but only while that component's
 * ActPanel is active.
 */
using UnityEngine;

public class RM_Activity_CenterOnchild : UICenterOnChild
{
    private RM_Activity act;

    public override void Start()
    {
        Recenter();
        // Recenter runs before this assignment, so the first centering pass sees act as null and
        // skips checkInfoBtn.
        act = transform.parent.parent.parent.parent.GetComponent<RM_Activity>();
    }

    public override void Recenter()
    {
        // The scroll view is resolved once, on first use. Hooking OnDragFinished to it and to both
        // scrollbars makes releasing a drag re-run this centering.
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

            if (mScrollView == null)
            {
                // With no UIScrollView above it, the component disables itself so later calls do
                // nothing.
                Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }
            else
            {
                if ((bool)mScrollView)
                {
                    mScrollView.centerOnChild = this;
                    mScrollView.onDragFinished = new UIScrollView.OnDragNotification(OnDragFinished);
                }

                if (mScrollView.horizontalScrollBar != null)
                {
                    mScrollView.horizontalScrollBar.onDragFinished = new UIProgressBar.OnDragFinished(OnDragFinished);
                }

                if (mScrollView.verticalScrollBar != null)
                {
                    mScrollView.verticalScrollBar.onDragFinished = new UIProgressBar.OnDragFinished(OnDragFinished);
                }
            }
        }

        // Panel must be attached
        if (mScrollView.panel == null) return;
        var trans = transform;

        // First we need to figure out what similar child objects exist
        if (trans.childCount == 0) return;

        var corners = mScrollView.panel.worldCorners;
        // Corners 0 and 2 are opposite corners of the panel, so their midpoint is the panel's
        // world-space center.
        var panelCenter = (corners[2] + corners[0]) * 0.5f;
        // The spring-dampened momentum, scaled by 0.01, shifts the target so the pick anticipates
        // where the drag would coast to.
        var mo = mScrollView.currentMomentum * mScrollView.momentumAmount;
        var offset = NGUIMath.SpringDampen(ref mo, 9f, 2f);
        var actualCenter = panelCenter - offset * 0.01f;

        // Starting at MaxValue lets the first active child win. If no child is active, actCenter
        // stays null.
        float min = float.MaxValue;
        Transform actCenter = null;

        float dist;
        Transform child;
        int siblingIdx = 0;
        for (int i = 0, imax = trans.childCount; i < imax; ++i)
        {
            child = trans.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            // Squared distance ranks children in the same order as real distance without taking a
            // square root.
            dist = Vector3.SqrMagnitude(child.position - actualCenter);

            if (dist < min)
            {
                min = dist;
                actCenter = child;
                siblingIdx = i;
            }
        }

        // Automatically advance to the next page when the threshold is reached
        if (nextPageThreshold > 0f && UICamera.currentTouch != null && mCenteredObject != null && mCenteredObject.transform == trans.GetChild(siblingIdx))
        {
            // This is reached only when the nearest child is already the centered one, so page
            // stepping comes from a drag rather than from closeness.
            var totalDelta = UICamera.currentTouch.totalDelta;
            float totalAmount = 0f;

            switch (mScrollView.movement)
            {
                case UIScrollView.Movement.Horizontal:
                    totalAmount = totalDelta.x;
                    break;
                case UIScrollView.Movement.Vertical:
                    totalAmount = totalDelta.y;
                    break;
                default:
                    totalAmount = totalDelta.magnitude;
                    break;
            }

            if (Mathf.Abs(totalAmount) > nextPageThreshold)
            {
                var myGrid = GetComponent<UIGrid>();

                if (myGrid != null && myGrid.sorting != UIGrid.Sorting.None)
                {
                    var list = myGrid.GetChildList();
                    // The index is recomputed in the grid's sorted order, because sibling order
                    // and sort order can differ.
                    siblingIdx = list.IndexOf(actCenter);

                    // A positive drag moves to the previous entry and a negative drag to the next,
                    // clamped at both ends. For example, index 0 with a positive drag stays on
                    // list[0].
                    if (totalAmount > nextPageThreshold)
                    {
                        if (siblingIdx > 0)
                        {
                            actCenter = list[siblingIdx - 1];
                        }
                        else
                        {
                            actCenter = list[0];
                        }
                    }
                    else if (totalAmount < -nextPageThreshold)
                    {
                        if (siblingIdx < list.Count - 1)
                        {
                            actCenter = list[siblingIdx + 1];
                        }
                        else
                        {
                            actCenter = list[list.Count - 1];
                        }
                    }
                }
                else
                {
                    // Without a sorted grid, the nearest child found above is kept.
                    Debug.LogWarning("Next Page Threshold requires a sorted UIGrid in order to work properly", this);
                }
            }
        }
        // Centering is measured against the uncorrected panel center, not the momentum-adjusted
        // one.
        CenterOn(actCenter, panelCenter);
        if(act != null && act.ActPanel.activeSelf)
            act.checkInfoBtn();
    }

}
