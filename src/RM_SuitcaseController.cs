/*
 * Drops suitcase loot at intervals. A random distance from the first suitcase config entry is
 * drawn past the last drop. When a stage's Ruler span contains that distance, a weighted loot item
 * from the pool is placed at the closest preceding coin and set floating in suitcase mode.
 * AdvanceNextDistance shifts the planned point and the last-drop marker together.
 */
using UnityEngine;

public class RM_SuitcaseController : MonoBehaviour {
	private float nextDistance;
	private float desiredX;

	public void AdvanceNextDistance(float distance) {
		nextDistance += distance;
		desiredX += distance;
	}

	public void Generate(Transform stage) {

		// A value of zero or less means no drop is pending, so a new one is drawn. The integer
		// Random.Range excludes maxDistance.
		if(desiredX <= 0) {
			
			RM_Config.SuitcaseGenDistance[] gens = RM_Config.suitcaseGenDistances;
			desiredX = Random.Range((int)gens[0].minDistance, (int)gens[0].maxDistance) + nextDistance;
		}

		float startX = stage.position.x;
		float endX = stage.FindChild("Ruler").localScale.x + startX;

		if(desiredX >= startX && desiredX < endX) {
			Transform closeCoin = findClosestCoin(stage, desiredX);

			Vector3 localtion = (closeCoin != null) 
				? closeCoin.position : new Vector3(startX + 0.5f, 2.5f, 0);

			generateItem(stage, localtion);

			nextDistance = desiredX;

			// Clearing desiredX makes the next Generate call draw a new distance.
			desiredX = 0;
		} 
	}

	Transform findClosestCoin(Transform root, float targetX) {
		Transform result = null;

		Transform groundRoot 
			= root.FindChild("Coins");

		if(groundRoot) {
			for(int i = 0; i < groundRoot.childCount; i++) {
				Transform child = groundRoot.GetChild(i);

				if(child.childCount > 0) {
					for(int j = 0; j < child.childCount; j++) {
						Transform childChild = child.GetChild(j);

						float distance = (targetX - childChild.position.x);

						if(distance < 0)
							break;
						else 
							result = childChild;
					}
				} else {
					float distance = (targetX - child.position.x);

					if(distance < 0)
						break;
					else 
						result = child;
				}
			}
		}

		return result;
	}

	void generateItem(Transform root, Vector3 target) {
		Transform item = root.FindChild("Item");

		if(item == null) {
			item = new GameObject() {
				name = "Item",
				transform = {
					parent = root
				}
			}.transform;
		}

		int lastWeight = RM_Config.suitcaseLoots[RM_Config.suitcaseLoots.Length - 1].weight;
		// The draw runs from 1 to lastWeight - 1. getBonusItem returns the first loot whose weight
		// is above the draw, so with weights 50, 80 and 100, a draw of 60 picks the second loot.
		int weight = Random.Range(1, lastWeight);
		
		string result = getBonusItem(weight);
		if(!string.IsNullOrEmpty(result)) {
			// Any loot name containing Fly is mapped to the CoinFly prefab.
			if(result.Contains("Fly")) {
				result = "CoinFly";
			}

			if(RM_PoolManager.GetObject(result) != null) {
				RM_PoolManager.GetObject(result).transform.position = target;
				RM_PoolManager.GetObject(result).SetActive(true);
                
				RM_PoolManager.GetObject(result).GetComponent<RM_Floating>().suitcase(true);

				RM_PoolManager.GetObject(result).GetComponent<RM_Floating>().ratio = 0;
				RM_PoolManager.GetObject(result).GetComponent<RM_Floating>().forwardMultiply = 0;
			}
		}
	}

	private static string getBonusItem(int weight) {
        foreach(RM_Config.SuitcaseLoot loot in RM_Config.suitcaseLoots)
            if(loot.weight > weight) 
                return loot.prefabName;
			
        // Fallback when no loot weight is above the draw: the last entry.
        int lastIndex = RM_Config.suitcaseLoots.Length - 1;
        return (RM_Config.suitcaseLoots[lastIndex]).prefabName;
	}
}
