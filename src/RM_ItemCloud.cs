/*
 * After the base collect check passes, raises the runner's cloud-item count, grants drop
 * protection for effectTime plus the global protect time, and plays a sound.
 */
using UnityEngine;

public class RM_ItemCloud : RM_Item {

	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		GameObject collector = collectMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemCloud++;
		runner.GetItemCloud(effectTime + RM_Common.GameProperty.dropProtectTime);
		RM_SoundManager.PlaySound("ClipGetItem", false);
		return true;
	}
}
