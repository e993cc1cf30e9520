/*
 * Places stamina potions along the run and drives the potion progress meter. Each stage is passed
 * to Generate. When the next potion's distance (config altDistance past the last potion) falls
 * inside the stage's Ruler span, it spawns a spawner near the closest preceding coin. It then
 * moves on to the next config entry and tweens potionEnd to the new spot. UpdatePosition fills the
 * meter between potionStart and potionEnd. AdvanceNextDistance shifts all three markers together.
 */
using UnityEngine;

public class RM_StaminaPotionController : MonoBehaviour {
	private float nextDistance;
	private int nextPotionIndex;

	public UISlider uiPotionMeter;

	private float potionStart;
	private float potionEnd;

	public void AdvanceNextDistance(float distance) {
		nextDistance += distance;
		potionStart += distance;
		potionEnd += distance;
	}

	public void Generate(Transform stage) {
		RM_Config.StaminaPotion[] values = RM_Config.staminaPotions;
		RM_Config.StaminaPotion value    = values[nextPotionIndex];

		float desiredX = (float)value.altDistance + nextDistance;
		float regeneration = (float)value.regeneration;

		float startX = stage.position.x;
		float endX = stage.FindChild("Ruler").localScale.x + startX;

		// A potion outside this stage waits for a later Generate call. For example, desiredX 120
		// with the stage spanning 100 to 150 is placed here.
		if(desiredX >= startX && desiredX < endX) {
			Transform closeCoin = findClosestCoin(stage, desiredX);

			Vector3 localtion = (closeCoin != null) 
				? closeCoin.position : new Vector3(startX + 0.5f, 2.5f, 0);

			generatePotion(stage, localtion, regeneration);

			nextDistance = desiredX;

			// After the last config entry is reached, that entry is reused for every later potion.
			if(nextPotionIndex < values.Length - 1)
				nextPotionIndex ++;

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", potionEnd, "to", (float)localtion.x,
				"time", 0.2f,
				"onupdate","onUpdatePotionEnd"));
		} 
	}

	Transform findClosestCoin(Transform root, float desiredX) {
		Transform result = null;

		Transform groundRoot 
			= root.FindChild("Coins");

		if(groundRoot) {
			for(int i = 0; i < groundRoot.childCount; i++) {
				Transform child = groundRoot.GetChild(i);

				if(child.childCount > 0) {
					for(int j = 0; j < child.childCount; j++) {
						Transform childChild = child.GetChild(j);

						float distance = (desiredX - childChild.position.x);

						// Stops the group at the first coin past desiredX, so result is the last
						// coin reached, in child order, at or before it.
						if(distance < 0)
							break;
						else 
							result = childChild;
					}
				} else {
					float distance = (desiredX - child.position.x);

					if(distance < 0)
						break;
					else 
						result = child;
				}
			}
		}

		return result;
	}

	void generatePotion(Transform root, Vector3 target, float regeneration) {
		Transform item = root.FindChild("Item");

		if(item == null) {
			item = new GameObject() {
				name = "Item",
				transform = {
					parent = root
				}
			}.transform;
		}

		GameObject gameObject = new GameObject();

		gameObject.transform.position = target;
		gameObject.transform.parent   = item;

		// When the runner's role or cloth has skill 25, each potion activates the LifeCollector
		// catalyst once more, adding to its count.
		if(RM_ConfigRole.GetConfigRole(RM_GameManager.instance.runner.roleID).skill1 == 25 ||
		   RM_GameManager.instance.runner.clothId != 0 && RM_ConfigCloth.GetConfigCloth((byte)RM_GameManager.instance.runner.clothId).skillId == 25)
		((RM_GameManager.instance.cameraController.transform.FindChild("LifeCollector")).GetComponent<RM_Catalyst>()).SetActive(true);

		gameObject.name = "ItemLife";

		gameObject.AddComponent<SphereCollider>(); 
		gameObject.AddComponent<RM_Spawner>().param = regeneration;
	}

	float potionDistance {
		get {
			return potionEnd - potionStart;
		}
	}

	public void UpdatePosition(Vector3 position) {
		float offset = position.x - potionStart;
		// For example, potionStart 100, potionEnd 150 and the runner at 125 give 0.5. Once the
		// runner passes potionEnd, the span rolls forward to the next potion's planned distance.
		uiPotionMeter.value = offset / potionDistance;

		if(position.x >= potionEnd) {
			potionStart = potionEnd;

			potionEnd = (float)RM_Config.staminaPotions[nextPotionIndex].altDistance + nextDistance;
		}
	}

	void onUpdatePotionEnd(float value) {
		potionEnd = value;
	}
}
