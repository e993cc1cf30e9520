/*
 * After the base collect check passes, raises the runner's gold-convert count, starts conversion
 * for effectTime plus the global gold-change time, and plays a sound.
 */
using UnityEngine;

public class RM_ItemGoldCvt : RM_Item {
	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		GameObject collector = collectMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemGoldCvt++;
		runner.GetItemGoldCvt(effectTime + RM_Common.GameProperty.goldChangeTime);
		RM_SoundManager.PlaySound("ClipGetItem", false);
		return true;
	}
}
