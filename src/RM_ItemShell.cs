/*
 * After the base collect check passes, raises the runner's shield count, starts a shield for
 * effectTime plus the global shield time, and plays ClipShield.
 */
using UnityEngine;

public class RM_ItemShell : RM_Item {
	
	public override bool OnCollect(RM_CollectMeta triggerMeta)
	{
		if(!base.OnCollect(triggerMeta))
			return false;
		
		GameObject collector = triggerMeta.collector;
		RM_Runner runner = collector.GetComponent<RM_Runner>();
		runner.runnerProperty.itemShield++;
		runner.GetItemShield(effectTime + RM_Common.GameProperty.shieldTime);
		RM_SoundManager.PlaySound("ClipShield", false);
		return true;
	}
}
