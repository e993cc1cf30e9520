/*
 * Game event sent to the victim's onBounceEvent handler through SendMessage. It carries the bounce
 * force, a velocity multiplier and a duration.
 */
using UnityEngine;

public class RM_BounceEvent : RM_GameEvent {
	public RM_BounceEvent(GameObject killer, GameObject victim, float force, float velocityMultiply, float duration) {
		method 		    = "onBounceEvent";
		this.killer 	= killer;
		this.victim 	= victim;
		this.force 		= force;
		this.velocityMultiply = velocityMultiply;
		this.duration   = duration;
	}

	public float force { get; set; }
	public float velocityMultiply { get; set; }

	public float duration { get; set; }
}
