/*
 * Parent of a set of pooled coins that counts how many remain. Each collected coin reports its
 * score through minusOne. When the last one is collected, the group awards a bonus and shows it on
 * the bonus label. On disable, it returns any still-active children to the pool.
 */
using UnityEngine;

public class RM_CoinGroup : MonoBehaviour {
	public float bonusRatio = 0.2f;
	private float currentScore;
	private int childCount;
	private int currentCount;

	void OnEnable() {
		childCount   = transform.childCount;
		currentCount = childCount;
		currentScore = 0;
	}

	void OnDisable() {
		var selfTrans = transform;
		// Backwards, since FreeObject moves each freed child out under the pool's root.
		for(int i = selfTrans.childCount - 1; i >= 0; i--) {
			var childTrans = selfTrans.GetChild(i);
			if(childTrans.gameObject.activeSelf) {
				RM_PoolManager.FreeObject(childTrans.gameObject);
			}
		}
	}
	
	public void minusOne(float score) {
		currentScore += score;

		if(--currentCount <= 0) {
			float bonus = currentScore * bonusRatio * 
				(1 + RM_Common.GameProperty.bonusAdd);

			RM_Runner_Property prop 
				= RM_GameManager.instance.runner.runnerProperty;

			// bonusScore gets the bonus without bonusAdd, while score gets the boosted amount. For
			// example, 100 collected with ratio 0.2 and bonusAdd 0.5 adds 20 to bonusScore and 30
			// to score.
			prop.bonusScore += (currentScore * bonusRatio);
			prop.score		+= bonus;

			if(RM_GameManager.instance.Bonus != null) {
				GameObject bonusLabel 
					= RM_ScoreNumberController.instance.showBonusNumber(bonus);
				bonusLabel.transform.parent = RM_GameManager.instance.Bonus.transform;
				bonusLabel.transform.localPosition = Vector3.zero;
				bonusLabel.SetActive(true);
			}

			RM_SoundManager.PlaySound("ClipBonus");
		}

	}
}
