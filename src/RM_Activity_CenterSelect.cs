/*
 * Click handler for items in a scrolling list with more than four entries. An item whose sibling
 * index runs from 2 to count minus 2 is centered, through UICenterOnChild if one is found, else by
 * springing a clipped panel. The first item scrolls the view by 1 instead, and any other item does
 * nothing.
 */
using UnityEngine;

public class RM_Activity_CenterSelect : MonoBehaviour
{
    public void OnClick()
    {
        if(transform.parent.childCount > 4)
        {
            // With 6 children, indices 2, 3 and 4 center, index 0 scrolls, and indices 1 and 5 do
            // nothing.
            if (transform.GetSiblingIndex() > 1 && transform.GetSiblingIndex() < transform.parent.childCount - 1)
            {
                var c = NGUITools.FindInParents<UICenterOnChild>(gameObject);
                var p = NGUITools.FindInParents<UIPanel>(gameObject);

                if (c != null)
                {
                    if (c.enabled) c.CenterOn(this.transform);
                }
                else if (p != null && p.clipping != UIDrawCall.Clipping.None)
                {
                    UIScrollView sv = p.GetComponent<UIScrollView>();

                    // The negated item position in panel space is the panel offset that brings the
                    // item to the center. Axes the scroll view cannot move keep their current
                    // value.
                    Vector3 localPos = -p.cachedTransform.InverseTransformPoint(transform.position);

                    if (!sv.canMoveHorizontally) localPos.x = p.cachedTransform.localPosition.x;
                    if (!sv.canMoveVertically) localPos.y = p.cachedTransform.localPosition.y;
                    SpringPanel.Begin(p.cachedGameObject, localPos, 6f);
                }
            }
			else if(transform.GetSiblingIndex() == 0)
			{
				UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
				UIScrollView sv = p.GetComponent<UIScrollView>();
				sv.Scroll(1);
			}
        }
    }
}
