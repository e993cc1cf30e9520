using UnityEngine;
/// <summary>
/// Ordinary coins score like gem coins but show no floating number.
/// </summary>
public class RM_CoinOrdinary : RM_Coin {
	public override bool OnCollect(RM_CollectMeta collectMeta){
		if(base.OnCollect(collectMeta) == false){
			return false;
		}
		RM_Runner runner = collectMeta.collector.GetComponent<RM_Runner>();
		RM_CoinSkin skin = base.gameObject.GetComponent<RM_CoinSkin>();

		// Any other coinName leaves counters and score untouched but still returns true.
		switch(skin.coinName){
			case "CoinCopper":
				coinCopper( runner );
				break;
			case "CoinSilver":
				coinSilver( runner );
				break;
			case "CoinGold":
				coinGold( runner );
				break;
		}
		return true;
	}
	
	private void coinCopper(RM_Runner runner){
		runner.runnerProperty.coinCopper++;
		// Per-metal add (copperAdd, silverAdd, goldAdd) plus the scene bonus, scoreAdd and
		// roleScoreAdd, all times score; a sum of 3 with score 2 gives 6.
		add = (RM_Common.GameProperty.copperAdd + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_SoundManager.PlaySound ("ClipGetCoin", false);
	}
	private void coinSilver(RM_Runner runner){
		runner.runnerProperty.coinSilver++;
		add = (RM_Common.GameProperty.silverAdd + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_SoundManager.PlaySound ("ClipGetCoin", false);
	}
	private void coinGold(RM_Runner runner){
		runner.runnerProperty.coinGold++;
		add = (RM_Common.GameProperty.goldAdd + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_SoundManager.PlaySound ("ClipGetCoin", false);
	}
}
