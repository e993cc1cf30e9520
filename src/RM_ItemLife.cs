/*
 * Collecting a life item restores runner stamina, sometimes raised by a random roll, then shows
 * the life child again and turns off the camera's LifeCollector catalyst. ChangeToChicken shows
 * the chicken child instead, and the next collect reverts it.
 */
using UnityEngine;

public class RM_ItemLife : RM_Item
{
	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		// Objects whose name contains NameLife take their amount from the first tear tag,
		// overwriting effectTime on this instance.
		if(name.Contains("NameLife"))
			effectTime = RM_Config.tearTags[0].recoverStamina;
		GameObject collector = collectMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemLife++;
		float ratio = Random.Range(0f, 1f);
		float amount = effectTime;
		// With an add ratio of 0.2 and a percent of 0.5, a roll of 0.1 gives effectTime times 1.5,
		// while a roll of 0.3 gives plain effectTime.
		if(ratio <= RM_Common.GameProperty.energyItemAddRatio)
			amount = effectTime * (1+RM_Common.GameProperty.energyItemAddPercent);
		runner.GetItemLife(amount);
		RM_SoundManager.PlaySound("ClipGetItem", false);
		ResetToItemLift();
		return true;
	}
	
	public void ChangeToChicken()
	{
		transform.FindChild("life").gameObject.SetActive(false);
		transform.FindChild("chicken").gameObject.SetActive(true);
	}
	
	void ResetToItemLift()
	{
		transform.FindChild("life").gameObject.SetActive(true);
		transform.FindChild("chicken").gameObject.SetActive(false);
		RM_GameManager.instance.cameraController.transform.FindChild("LifeCollector").GetComponent<RM_Catalyst>().SetActive(false);
	}
}
