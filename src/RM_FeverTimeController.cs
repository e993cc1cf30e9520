/*
 * Runs the fever-time meter. AddCoinScore fills the normal meter up to feverTimePool.
 * FeverModeCheck turns fever on once the meter is full and the runner and stage allow it,
 * notifying onFeverModeChanged. SetRunner with a runner starts a fever stretch: it records where
 * the stretch ends, raises the next pool target and switches to the fever panel. With null, it
 * restores the normal UI. During fever, Update drains the fever meter by the runner's remaining
 * distance and ends fever when the meter reaches zero.
 */
using UnityEngine;
using System;

public class RM_FeverTimeController : MonoBehaviour {
	RM_GameManager gameManager;

	public GameObject uiNormalPanel;
	public UISlider  uiNormalPoolMeter;

	public GameObject uiFeverPanel;
	public UISlider  uiFeverPoolMeter;
	public GameObject uiFeverHealthEffect;

	public UILabel feverLabel;

	public bool IsFeverMode { get; private set; }

	public bool IsFeverTransition { get; set; }

	private float feverTimePool { get; set; }
	private float currentFeverScore { get; set; }

	Transform runnerTransform;
	float stageEndingPoint, stageLength;

	public delegate void FeverModeChanged(bool isFever);
	public FeverModeChanged onFeverModeChanged;
	void Start() {
		gameManager = GetComponent<RM_GameManager>();

		// 1. Fever 進入所需 Coin 數量
		feverTimePool = RM_Config.feverTimePools[0].feverTimePool;

		// 2. 初始化目前的收集積分
		currentFeverScore = 0;

		feverLabel.text = "0%";
		uiNormalPoolMeter.value = 0;
		uiFeverPoolMeter.value  = 0;
	}

	void Update() {
		if(!IsFeverMode || !gameManager.IsGaming || gameManager.IsPause || IsFeverTransition) return;

		// Relies on SetRunner having set runnerTransform and stageEndingPoint. For example, with
		// stageLength 100 and the runner 30 units in, the meter reads 0.7 and the label shows 70%.
		float curFeverLength = stageEndingPoint - runnerTransform.position.x;
		uiFeverPoolMeter.value = curFeverLength / stageLength;
		feverLabel.text = Mathf.FloorToInt(uiFeverPoolMeter.value * 100) + "%";

		Vector3 pos = uiFeverHealthEffect.transform.localPosition;
		// Moves the effect across the sprite width minus 15, from minus half of that at value 0 to
		// plus half at value 1, so it follows the fill edge.
		pos.x = (uiFeverPoolMeter.gameObject.GetComponent<UISprite>().width - 15) 
			* (curFeverLength / stageLength - 0.5f);

		uiFeverHealthEffect.transform.localPosition = pos;

		if(uiFeverPoolMeter.value <= 0) {
			IsFeverMode = false;
			// 2. 初始化目前的收集積分
			currentFeverScore = 0;

			uiNormalPoolMeter.value = currentFeverScore;

			if(onFeverModeChanged != null) {
				onFeverModeChanged(IsFeverMode);
			}
		}
	}

	public void AddCoinScore(uint score) {
		if(IsFeverMode) return;
		// Clamped so the normal meter never goes above 1. Coin score is ignored during fever.
		currentFeverScore = Mathf.Min(currentFeverScore + (float)score, feverTimePool);
		uiNormalPoolMeter.value = currentFeverScore / feverTimePool;

		FeverModeCheck();
	}

	/**
		Fever Time 進入判斷條件:
		Coin meter 滿，且 Runner 狀態不在 Rush，不在 Die，未曾死亡，不是 Battle 關卡
	*/
	public void FeverModeCheck() {
		RM_Runner runner = gameManager.runner;
		// Rush, death or any earlier death blocks fever, and so does a battle zone. A full meter
		// stays full and is checked again on the next coin.
		bool runnerCondition = runner.IsRushActive || runner.IsDie || runner.DieTimes > 0;

		// 不要出現在魔王關
		bool otherStageCondition = gameManager.stageManager.IsInBattleZoneScope;

		if(runnerCondition || otherStageCondition) return;

		if(uiNormalPoolMeter.value >= 1) {
			IsFeverMode = true;
			uiNormalPoolMeter.value = 0;
			if(onFeverModeChanged != null) {
				onFeverModeChanged(IsFeverMode);
			}
		}
	}

	public void SetRunner(RM_Runner runner, float stageLength) {
		
		if(runner != null) {
			// Each fever stretch raises the score needed for the next one by addPerTime.
			feverTimePool += RM_Config.feverTimePools[0].addPerTime;

			runnerTransform	  = runner.transform;
			stageEndingPoint  = stageLength + runnerTransform.position.x;
			this.stageLength  = stageLength;

			gameObject.GetComponent<RM_GameManager_UI>().isNormalMode = false;

			switchPanel(true);

			gameManager.GetComponent<RM_GameManager_UI>().setFeverTimeSpeedingLineVisible(true);

			// Magnet is tried first. The big-item roll, with its own random draw, happens only
			// when the magnet roll fails.
			if(UnityEngine.Random.Range(0f, 1f) < RM_Common.GameProperty.feverTimeMagnentEffect)
				runner.GetItemMagnet(3);
			else if(UnityEngine.Random.Range(0f, 1f) < RM_Common.GameProperty.feverTimeBigEffect)
				runner.GetItemBig(3);
		}
		else {
			gameObject.GetComponent<RM_GameManager_UI>().isNormalMode = true;
			gameManager.stageManager.feverRush = false;
			gameManager.GetComponent<RM_GameManager_UI>().setFeverTimeSpeedingLineVisible(false);
			switchPanel(false);
		}
	}

	void switchPanel(bool isFever) {
		uiFeverPanel.SetActive(isFever);
		uiNormalPanel.SetActive(!isFever);
	}
}
