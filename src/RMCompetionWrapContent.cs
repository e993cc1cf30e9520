/*
 * Fills the recycled rows of the competition rank list from RM_GlobalData.competions as the wrap
 * content scrolls. A row whose position falls outside the array is hidden. After each row update,
 * the enclosing RankListComponent re-checks whether its scroll views should scroll.
 */
using UnityEngine;

public class RMCompetionWrapContent : UIWrapContent
{
    private bool firstin = true;

    protected override void UpdateItem(Transform item, int index)
    {
        Vector3 itemPosition = item.localPosition;
        // The row's data index comes from its position, because rows are laid out downward. For
        // example, with itemSize 75, y = -150 rounds to -2 and is negated to 2.
        int roleIndx = Mathf.RoundToInt(itemPosition.y / itemSize);
        roleIndx = -roleIndx;
        if (roleIndx >= 0 && roleIndx < RM_GlobalData.competions.Length)
        {
            item.gameObject.SetActive(true);
            ChildComponent childCom = item.gameObject.GetComponent<ChildComponent>();
            childCom.setInfomation(RM_GlobalData.competions[roleIndx].roleNickName, RM_GlobalData.competions[roleIndx].score, RM_GlobalData.competions[roleIndx].roleId, 
                                    RM_GlobalData.competions[roleIndx].petId, RM_GlobalData.competions[roleIndx].clothId, RM_GlobalData.competions[roleIndx].LEVEL, roleIndx,
                                    RM_GlobalData.competions[roleIndx].userId, RM_GlobalData.competions[roleIndx].vipLevel);
        }
        else
        {
            item.gameObject.SetActive(false);
        }
        base.UpdateItem(item, index);

        // This runs after every single row update, so the active-row count used by scrollViewCheck
        // always reflects the rows just shown or hidden.
        transform.parent.parent.GetComponentInParent<RankListComponent>().scrollViewCheck();
    }

    public void getupdateitem(Transform item, int index) 
    {
        UpdateItem(item, index);
    }
}
