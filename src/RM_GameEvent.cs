/*
 * Base event that SendMessage delivers to the victim's handler named by method. A missing receiver
 * is ignored.
 */
using UnityEngine;

public class RM_GameEvent {
	public GameObject killer;
	public GameObject victim;

	public string method = "OnGameEvent";

	public void SendMessage() {
		victim.SendMessage(method, this, SendMessageOptions.DontRequireReceiver);
	}
}
