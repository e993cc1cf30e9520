/*
 * Records who attacked whom and the impact direction. The constructor always sets isGodPower to
 * false.
 */
using UnityEngine;

public struct RM_AttackMeta {
	public GameObject killer;
	public GameObject victim;

	public Vector3 impactDir;

	public bool isGodPower;

	public RM_AttackMeta(GameObject killer, GameObject victim, Vector3 impactDir) {
		this.killer = killer;
		this.victim = victim;
		this.impactDir = impactDir;

		isGodPower = false;
	}
}
