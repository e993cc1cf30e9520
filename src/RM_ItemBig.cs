/*
 * After the base collect check passes, raises the runner's big-item count, starts growth for
 * effectTime plus the global largen time, and plays ClipBig.
 */
using UnityEngine;

public class RM_ItemBig : RM_Item
{
	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		GameObject collector = collectMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemBig++;
		runner.GetItemBig(effectTime + RM_Common.GameProperty.largenTime);
		RM_SoundManager.PlaySound("ClipBig", false);
		return true;
	}
}
