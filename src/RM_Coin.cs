/*
 * A collectible coin. When the player's runner enters its trigger, the coin shows a star effect,
 * reports its score to its parent coin group and returns itself to the pool. It then adds scaled
 * score and coin to the runner's properties and feeds the fever meter. Upgrade turns copper and
 * silver skins into gold.
 */
using UnityEngine;

public class RM_Coin : MonoBehaviour {
	public float score;
	public float coin;

	protected float add;

	/// <summary>
	/// The runner touching the coin (or item) collects it.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player") && other.GetComponent<RM_Runner>() != null) {
			OnCollect(new RM_CollectMeta(gameObject, other.gameObject));
		}
	}

	/// <summary>
	/// 	1. Effect
	/// 	2. Update CoinGroup
	/// 	3. Free Object
	/// 	4. Score
	/// </summary>
	public virtual bool OnCollect(RM_CollectMeta collectMeta) {
		RM_Runner runner = collectMeta.collector.GetComponent<RM_Runner>();

		// A dead runner collects nothing: the coin stays where it is and false is returned.
		if(runner.IsDie) {
			return false;
		}

		if(!RM_PoolManager.instance.DisableParticleEffect) {
			GameObject effect = RM_PoolManager.GetObject("EffectStar");
			if(effect) {
				effect.transform.position = transform.position;
				effect.SetActive(true);
			}
		}
		
		RM_CoinGroup group = gameObject.GetComponentInParent<RM_CoinGroup>();
		if(group != null) {
			group.minusOne(score);
		}

		RM_PoolManager.FreeObject(gameObject);

		RM_Runner_Property prop = runner.runnerProperty;

        // Fever mode adds feverTimeScore to the multiplier. For example, a score of 10 with
        // scoreAdd 0.1 and roleScoreAdd 0 gives 11 outside fever.
        if(runner.gameManager.stageManager.IsFeverMode)
			prop.score 				+= (score * ( 1 + RM_Common.GameProperty.feverTimeScore + RM_Common.GameProperty.scoreAdd + RM_Common.GameProperty.roleScoreAdd));
        else
		prop.score 					+= (score * ( 1 + RM_Common.GameProperty.scoreAdd + RM_Common.GameProperty.roleScoreAdd));
		// Coin value is scaled by the current stage's coin bonus plus the global coinAdd.
		prop.coin 					+= (coin * (1 + CalcAdd.sceneCoinAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.coinAdd));

		// The fever meter gets the unscaled score, with any fraction truncated by the cast.
		RM_GameManager.AddFeverScore((uint)score);

		return true;
	}

	public void Upgrade() {
		// [1] Copper / Silver -> Gold
        RM_CoinSkin skin = gameObject.GetComponent<RM_CoinSkin>();
        string skinName = skin.coinName;

        // Only copper and silver skins change. The sound plays only when the pool returned an
        // effect object.
        if(skinName == "CoinCopper" || skinName == "CoinSilver") {
            skin.ChangeSkin("CoinGold");
            GameObject effect = RM_PoolManager.GetObject("EffectCoinCvt");
			if(effect) {
				effect.transform.position = transform.position;
				effect.SetActive(true);
				RM_SoundManager.PlaySound("ClipUpgrade");
			}
        }
	}
}
