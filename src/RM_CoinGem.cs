using UnityEngine;
/// <summary>
/// Gem coins use a per-metal bonus (gemCopper, gemSilver, gemGold) in place of the shared
/// flyCoinScoreAdd.
/// </summary>
public class RM_CoinGem : RM_Coin {
	public override bool OnCollect(RM_CollectMeta collectMeta){
		if(base.OnCollect(collectMeta) == false){
			return false;
		}
		RM_Runner runner = collectMeta.collector.GetComponent<RM_Runner>();
		RM_CoinSkin skin = base.gameObject.GetComponent<RM_CoinSkin>();

		// Unmatched names skip counting and scoring, yet the pickup still reports true.
		switch(skin.coinName){
			case "CoinGemCopper":
				coinCopperGem( runner );
				break;
			case "CoinGemSilver":
				coinSilverGem( runner );
				break;
			case "CoinGemGold":
				coinGoldGem( runner );
				break;
		}
		return true;
	}
	
	private void coinCopperGem(RM_Runner runner){
		runner.runnerProperty.coinGemCopper++;
		// add is a field, overwritten on each pickup. For example, gemCopper 1 plus other bonuses
		// 1, times score 5, gives add 10.
		add = (RM_Common.GameProperty.gemCopper + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_ScoreNumberController.instance.showSocreNumber(score+add,transform);
		RM_SoundManager.PlaySound ("ClipGetCoin", false);
	}
	private void coinSilverGem(RM_Runner runner){
		runner.runnerProperty.coinGemSilver++;
		add = (RM_Common.GameProperty.gemSilver + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_ScoreNumberController.instance.showSocreNumber(score+add,transform);
		RM_SoundManager.PlaySound ("ClipGetCoin", false);
	}
	private void coinGoldGem(RM_Runner runner){
		runner.runnerProperty.coinGemGold++;
		add = (RM_Common.GameProperty.gemGold + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_ScoreNumberController.instance.showSocreNumber(score+add,transform);
		RM_SoundManager.PlaySound ("ClipGetCoin", false);
	}
}
