using UnityEngine;

/// <summary>
/// A pooled launcher placed where a bonus drops. Launch takes the named item (or coin) from its
/// pool, shows it offset ahead of the launcher and returns the launcher to the pool. With toRunner
/// set, the item flies straight to the runner.
/// </summary>
public class RM_Launcher : MonoBehaviour {
	public Vector3 offset = new Vector3(3f, 1.5f, 0f);

	public void Launch(string itemName, bool toRunner) {
		GameObject item = RM_Spawner.Create(itemName, transform.position + offset);
		if(item != null) {
			item.SetActive(true);
			RM_Magnetization magnetization = item.GetComponent<RM_Magnetization>();
			if(toRunner && magnetization != null) {
				magnetization.Magnetization(RM_GameManager.instance.runner.transform);
			}
		}
		RM_PoolManager.FreeObject(gameObject);
	}
}
