using UnityEngine;

/// <summary>
/// Base of the run's pickups. An item is collected like a coin (effect, back to its pool, score)
/// when the runner touches it, and the subclass's OnCollect then gives its effect. effectTime is
/// the item's own effect time (for a life item, the energy it restores).
/// </summary>
public class RM_Item : RM_Coin {
	public float effectTime;

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player") && other.GetComponent<RM_Runner>() != null) {
			OnCollect(new RM_CollectMeta(gameObject, other.gameObject));
		}
	}
}
