/*
 * Pairs the collected object (victim) with the object that collects it.
 */
using UnityEngine;

public struct RM_CollectMeta {
	public GameObject victim;
	public GameObject collector;

	public RM_CollectMeta(GameObject victim, GameObject collector) {
		this.victim = victim;
		this.collector = collector;
	}
}
