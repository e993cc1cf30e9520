/*
 * Moves this object's box or sphere collider along x by offsetX at start; when the player enters
 * the trigger, it fires the parent Animator's Active trigger and plays a sound.
 */
using UnityEngine;

public class RM_Activator : MonoBehaviour {
	public float offsetX;

	void Start () {
		if(GetComponent<Collider>() is BoxCollider) {
			Vector3 pos   = ((BoxCollider)GetComponent<Collider>()).center;
			// For example, a center x of 2 with offsetX 1.5 becomes 0.5. Other collider types are
			// left unchanged.
			pos.x -= offsetX;
			((BoxCollider)GetComponent<Collider>()).center = pos;
		} else if(GetComponent<Collider>() is SphereCollider) {
			Vector3 pos   = ((SphereCollider)GetComponent<Collider>()).center;
			pos.x -= offsetX;
			((SphereCollider)GetComponent<Collider>()).center = pos;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			Animator animator = GetComponentInParent<Animator>();
			if(animator) {
				animator.SetTrigger("Active");
			}
			RM_SoundManager.PlaySound("dici");
		}
	}
}
