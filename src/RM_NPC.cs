using UnityEngine;

/// <summary>
/// Base of the run's NPCs. An NPC killed by god power (the grown runner, the screen cleaner) is
/// counted on the runner by its kind, may drop a bonus item and goes back to its pool.
/// </summary>
public class RM_NPC : MonoBehaviour {
	void OnDie(RM_AttackMeta attackMeta) {
		RM_Runner_Property property = RM_GameManager.instance.runner.runnerProperty;
		switch(name) {
		case "NpcBig":
			property.npcBig++;
			break;
		case "NpcSmall":
			property.npcSmall++;
			break;
		case "NpcWall":
			property.npcBlocker++;
			break;
		}
		RM_GameManager.GenerateBonusItem(transform.position);
		RM_PoolManager.FreeObject(gameObject);
	}
}
