using UnityEngine;
/// <summary>
/// Flying coin: the skin's coinName picks which metal counter to bump. All three metals share one
/// score formula and sound.
/// </summary>
public class RM_CoinFly : RM_Coin {
	public override bool OnCollect(RM_CollectMeta collectMeta){
		// A refused pickup is neither counted nor scored.
		if(base.OnCollect(collectMeta) == false){
			return false;
		}
		// The collector must have an RM_Runner and this coin an RM_CoinSkin; a missing one leaves
		// null here.
		RM_Runner runner = collectMeta.collector.GetComponent<RM_Runner>();
		RM_CoinSkin skin = base.gameObject.GetComponent<RM_CoinSkin>();

		// Names outside the three cases score nothing but still return true.
		switch(skin.coinName){
			case "CoinCopperFly":
				coinCopperFly( runner );
				break;
			case "CoinSilverFly":
				coinSilverFly( runner );
				break;
			case "CoinGoldFly":
				coinGoldFly( runner );
				break;
		}
		return true;
	}
	
	private void coinCopperFly(RM_Runner runner){
		runner.runnerProperty.coinCopperFly++;
		// Bonuses summing to 2 with score 5 give add 10; the popup shows score+add, 15.
		add = (RM_Common.GameProperty.flyCoinScoreAdd + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_ScoreNumberController.instance.showSocreNumber(score+add,transform);
		RM_SoundManager.PlaySound ("ClipGetFlyCoin", false);
	}
	private void coinSilverFly(RM_Runner runner){
		runner.runnerProperty.coinSilverFly++;
		add = (RM_Common.GameProperty.flyCoinScoreAdd + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_ScoreNumberController.instance.showSocreNumber(score+add,transform);
		RM_SoundManager.PlaySound ("ClipGetFlyCoin", false);
	}
	private void coinGoldFly(RM_Runner runner){
		runner.runnerProperty.coinGoldFly++;
		add = (RM_Common.GameProperty.flyCoinScoreAdd + CalcAdd.sceneScoreAdd(runner.gameManager.stageManager.Id) + RM_Common.GameProperty.scoreAdd
						+  RM_Common.GameProperty.roleScoreAdd)*score;
		runner.runnerProperty.score += add;
		RM_ScoreNumberController.instance.showSocreNumber(score+add,transform);
		RM_SoundManager.PlaySound ("ClipGetFlyCoin", false);
	}
}
