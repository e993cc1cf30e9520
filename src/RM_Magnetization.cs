using UnityEngine;

/// <summary>
/// Pulls a coin or item to the runner once a magnet sweep (RM_Catalyst) has touched it, faster than
/// the run so it always catches up; on reaching the runner it is collected.
/// </summary>
public class RM_Magnetization : MonoBehaviour {
	public float speed = 15f;

	Transform target;

	public void Magnetization(Transform target) {
		this.target = target;
		// The pull replaces the floating of a dropped item.
		RM_Floating floating = GetComponent<RM_Floating>();
		if(floating != null) {
			floating.enabled = false;
		}
	}

	/// <summary>
	/// A pooled object goes back unpulled and floating.
	/// </summary>
	void OnDisable() {
		target = null;
		RM_Floating floating = GetComponent<RM_Floating>();
		if(floating != null) {
			floating.enabled = true;
		}
	}

	void Update() {
		if(target == null || RM_GameManager.instance.IsPause) {
			return;
		}
		float step = (speed + RM_GameManager.instance.ForwardSpeed) * Time.deltaTime;
		transform.position = Vector3.MoveTowards(transform.position, target.position, step);
		if(transform.position == target.position) {
			GameObject collector = target.gameObject;
			target = null;
			GetComponent<RM_Coin>().OnCollect(new RM_CollectMeta(gameObject, collector));
		}
	}
}
