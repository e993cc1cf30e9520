/*
 * Game event sent to the victim's OnKillJumpEvent handler, carrying the jump direction.
 */
using UnityEngine;

public class RM_KillJumpEvent : RM_GameEvent {
	public RM_KillJumpEvent(GameObject killer, GameObject victim, Vector3 jumpDir) {
		method 		    = "OnKillJumpEvent";
		this.killer 	= killer;
		this.victim 	= victim;
		this.jumpDir 	= jumpDir;
	}

	public Vector3 jumpDir { get; set; }
}
