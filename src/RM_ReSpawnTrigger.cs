using UnityEngine;

/// <summary>
/// Rides ahead with the camera: every RM_Spawner it has reached (at or behind its x) spawns its
/// object. Active spawns them at once, as after fever, when the stages shown again were reset and
/// the pools freed.
/// </summary>
public class RM_ReSpawnTrigger : MonoBehaviour {
	void Update() {
		Active();
	}

	public void Active() {
		float x = transform.position.x;
		foreach(RM_Spawner spawner in RM_Spawner.spawners.ToArray()) {
			if(spawner.transform.position.x <= x) {
				spawner.Spawn();
			}
		}
	}
}
