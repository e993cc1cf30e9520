/*
 * Fills recycled ranking rows as the list scrolls. UpdateItem derives the row index from the
 * item's local y position: it divides by itemSize, rounds, and negates, since rows go downward. It
 * then fills the row from the list selected by the panel's static RankingType, or hides the item
 * if the index is outside that list. For example, with itemSize 100 and y = -300 the index is 3,
 * and the row shows rank 4. If the selected list is still null, the item is left as it was. The
 * base UpdateItem runs after the row is filled.
 */
using UnityEngine;

public class ConcertRankWrapContent : UIWrapContent
{
	protected override void UpdateItem (Transform item, int index)
	{		
		Vector3 pos = item.localPosition;
		// Rounding keeps the index stable when scrolling leaves the position fractional.
		int realIndex = Mathf.RoundToInt(pos.y / itemSize);
		
		realIndex = -realIndex;
		
		// Each RankingType reads its own list: Country reads countryList, Region reads regionList
		// and Province reads provinceList.
		if(ConcertRankPanelController.RankingType == RM_ConcertProperty.ConcertRankListType.Country)
		{
			if(RM_ConcertProperty.countryList != null)
			{
				if(realIndex >= 0 && realIndex < RM_ConcertProperty.countryList.Length)
				{
					item.gameObject.SetActive(true);
					
					ConcertRankItemController controller = item.GetComponent<ConcertRankItemController>();
					// Shown ranks are 1-based, so the index is offset by one.
					controller.setInfomation(realIndex + 1,
					                         RM_ConcertProperty.countryList[realIndex].id, 
					                         RM_ConcertProperty.countryList[realIndex].level, 
					                         RM_ConcertProperty.countryList[realIndex].roleId, 
					                         RM_ConcertProperty.countryList[realIndex].petId, 
					                         RM_ConcertProperty.countryList[realIndex].name, 
					                         RM_ConcertProperty.countryList[realIndex].score,
					                         RM_ConcertProperty.countryList[realIndex].cityId);
				}
				else
				{
					// Hides rows past either end of the list. For a 5-entry list, indexes 5 and
					// above and any negative index are hidden.
					item.gameObject.SetActive(false);
				}
			}
		}
		else if(ConcertRankPanelController.RankingType == RM_ConcertProperty.ConcertRankListType.Region)
		{
			if(RM_ConcertProperty.regionList != null)
			{
				if(realIndex >= 0 && realIndex < RM_ConcertProperty.regionList.Length)
				{
					item.gameObject.SetActive(true);
					
					ConcertRankItemController controller = item.GetComponent<ConcertRankItemController>();
					controller.setInfomation(realIndex + 1,
					                         RM_ConcertProperty.regionList[realIndex].id, 
					                         RM_ConcertProperty.regionList[realIndex].level, 
					                         RM_ConcertProperty.regionList[realIndex].roleId, 
					                         RM_ConcertProperty.regionList[realIndex].petId, 
					                         RM_ConcertProperty.regionList[realIndex].name, 
					                         RM_ConcertProperty.regionList[realIndex].score,
					                         RM_ConcertProperty.regionList[realIndex].cityId);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
		else if(ConcertRankPanelController.RankingType == RM_ConcertProperty.ConcertRankListType.Province)
		{
			if(RM_ConcertProperty.provinceList != null)
			{
				if(realIndex >= 0 && realIndex < RM_ConcertProperty.provinceList.Length)
				{
					item.gameObject.SetActive(true);
					
					ConcertRankItemController controller = item.GetComponent<ConcertRankItemController>();
					controller.setInfomation(realIndex + 1,
					                         RM_ConcertProperty.provinceList[realIndex].id, 
					                         RM_ConcertProperty.provinceList[realIndex].level, 
					                         RM_ConcertProperty.provinceList[realIndex].roleId, 
					                         RM_ConcertProperty.provinceList[realIndex].petId, 
					                         RM_ConcertProperty.provinceList[realIndex].name, 
					                         RM_ConcertProperty.provinceList[realIndex].score,
					                         RM_ConcertProperty.provinceList[realIndex].cityId);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
		// The base handling runs after the row is filled or hidden.
		base.UpdateItem (item, index);
	}
}
