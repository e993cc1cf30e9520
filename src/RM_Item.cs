using UnityEngine;

/// <summary>
/// Base of the run's pickups. An item is collected like a coin (effect, back to its pool, score)
/// when the runner touches it, and the subclass's OnCollect then gives its effect. effectTime is
/// the item's own effect time (for a life item, the energy it restores).
/// </summary>
public class RM_Item : RM_Coin {
	public float effectTime;
}
