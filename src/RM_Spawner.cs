using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A placeholder in a stage block for the pooled object of the same name (coin, NPC, item). When the
/// camera's RM_ReSpawnTrigger reaches it, it takes that object from its pool, places it under the
/// block and hides itself; RM_StageScene.ResetStage shows it again, so it spawns anew. param, when
/// set, becomes the item's effectTime (the energy of a stamina potion).
/// </summary>
public class RM_Spawner : MonoBehaviour {
	public float param;

	/// <summary>
	/// The active spawners, for RM_ReSpawnTrigger.
	/// </summary>
	public static readonly List<RM_Spawner> spawners = new List<RM_Spawner>();

	void OnEnable() {
		spawners.Add(this);
	}

	void OnDisable() {
		spawners.Remove(this);
	}

	public void Spawn() {
		GameObject obj = Create(name, transform.position);
		if(obj != null) {
			obj.transform.parent = transform.parent;
			RM_Item item = obj.GetComponent<RM_Item>();
			if(item != null && param > 0) {
				item.effectTime = param;
			}
			obj.SetActive(true);
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Takes the pooled object for a placeholder name, which the stage manager maps to its prefab
	/// (coin tiers share one, NpcHarmful follows the theme), skinned for that name and theme. It is
	/// returned inactive, or null when the pool has none free.
	/// </summary>
	public static GameObject Create(string objectName, Vector3 position) {
		RM_StageManager stageManager = RM_GameManager.instance.stageManager;
		GameObject obj = RM_PoolManager.GetObject(stageManager.GetPrefabName(objectName));
		if(obj == null) {
			return null;
		}
		obj.transform.position = position;
		RM_CoinSkin skin = obj.GetComponent<RM_CoinSkin>();
		if(skin != null) {
			skin.ChangeSkin(objectName);
		}
		stageManager.SetNpcSkin(obj);
		return obj;
	}
}
