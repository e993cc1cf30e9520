/*
 * Game event sent to the victim's onDamageEvent handler through SendMessage, carrying the damage
 * points.
 */
using UnityEngine;

public class RM_DamageEvent : RM_GameEvent {
	public RM_DamageEvent(UnityEngine.GameObject killer, UnityEngine.GameObject victim, int damagePoint) {
		method 		    = "onDamageEvent";
		this.killer 	= killer;
		this.victim 	= victim;
		this.damagePoint 	= damagePoint;
	}

	public int damagePoint { get; set; }
}
