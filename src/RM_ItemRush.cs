/*
 * After the base collect check passes, raises the runner's rush count and starts a rush for
 * effectTime plus the global sprint time, scaled by boostRatio.
 */
using UnityEngine;

public class RM_ItemRush : RM_Item {
	
	public float boostRatio;
	
	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		GameObject collector = collectMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemRush++;
		runner.GetItemRush(effectTime + RM_Common.GameProperty.sprintTime, boostRatio, false, false);
		return true;
	}
}
