/*
 * After the base collect check passes, raises the runner's magnet count, starts the magnet for
 * effectTime plus the global magnet time, and plays a sound.
 */
using UnityEngine;

public class RM_ItemMagnet : RM_Item {
	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		GameObject collector = collectMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemMagnet++;
		runner.GetItemMagnet(effectTime + RM_Common.GameProperty.magnetTime);
		RM_SoundManager.PlaySound("ClipGetItem", false);
		return true;
	}
}
