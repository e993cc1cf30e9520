/*
 * Damages the player once per enable. On player trigger contact it sends a damage event, unless
 * the runner is dead or recovering from a hurt.
 */
using UnityEngine;

public class RM_Attack : MonoBehaviour {
	public int damagePoint;

	public bool IsAttackable { get; set; }

	void OnEnable() {
		IsAttackable = true;
	}

	void OnTriggerEnter(Collider other) {
		if(!gameObject.activeInHierarchy || !IsAttackable)
			return;

		if(other.CompareTag("Player")) {
			var runner = other.gameObject.GetComponent<RM_Runner>();
			if(runner == null) {
				return;
			}

			if(runner.IsDie == false){
				if(other.gameObject.GetComponent<RM_Runner_Animation>().IsHurtRecovery == false) {
					var killEvent = new RM_DamageEvent(
						gameObject, other.gameObject, damagePoint
					);

					killEvent.SendMessage();
				}
			}
			
			// Cleared on any player contact, even when no damage was sent, so only the first touch
			// counts until OnEnable re-arms it.
			IsAttackable = false;
		}
	}
}
