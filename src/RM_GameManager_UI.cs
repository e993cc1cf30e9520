/*
 * Drives the in-run HUD. In normal mode a coroutine refreshes distance, score, both health bars,
 * the low-health pulse and the heal marker every 0.05 s from the runner's properties. Battle modes
 * hide those panels and show a row of fail hearts instead. hurt and heal only record a start value
 * and an amount and raise inHurt or inHeal; the coroutine then eases the red or common bar toward
 * the real health and clears the flag once it gets there.
 */
using UnityEngine;

public class RM_GameManager_UI : MonoBehaviour {
	/// <summary>
	/// Invoked once from UpdateHealth when the eased common bar reaches the real health after heal.
	/// </summary>
	public delegate void finishHeal();

	public bool					showEffect = true;
	/// <summary>
	/// When false, the warningRed overlay stays hidden with alpha 0.5.
	/// </summary>
	public bool					inWarning = true;
	public bool 				isNormalMode = true;

	public	UILabel		uiDistance;
	public	UISlider	uiHealth;
	public	UISlider    redHealth;
	public	UILabel		uiHealthLabel;
	public	UILabel		uiScore;
	public	GameObject	uiHealthHPEffect;
	public	GameObject	feverTimeBeginTips;
	public	GameObject	feverTimeSpeedLine;
	public	GameObject	speedingTips;

	public	GameObject	bloodTooLow;
	/// <summary>
	/// Health fraction at or below which the warningRed pulse runs; setBloodTooLowState uses a
	/// fixed 0.2 instead.
	/// </summary>
	public float warningRedPercent = 0.2f;

	public	GameObject	npcNameManager;
	public	GameObject	guiCamera;

	
	RM_GameManager		gameManager;

	public GameObject 	warningRed;
	public GameObject   warningRedEffect;
	public GameObject	lifeUpEffectGameObject;
	public bool			inHurt;
	public bool inHeal;
	/// <summary>
	/// redHP falls from the pre-hurt health and commonHP climbs from the pre-heal health; both go
	/// back to 0 when their easing ends.
	/// </summary>
	private float		redHP;
	private float		commonHP;
	/// <summary>
	/// Time.time at which the current warning pulse started.
	/// </summary>
	private float		warningTime;
	private float 		hurtPoint;
	private float 		healPoint;
	public finishHeal   mFinishHeal;

	//动态生成, 删除存储
	private GameObject mheart;
	//创建出来的heart预设
	public GameObject heart;

	//**************Battle Mode*****************
	private byte battleModeFailBarIndex;
	public UILabel battleTimes;
	
	/// <summary>
	/// Needs RM_GameManager on the same GameObject. In any mode other than NORMAL, UpdateHealth
	/// never starts, so the bar easing only plays in normal mode.
	/// </summary>
	void Start () {
		gameManager = gameObject.GetComponent<RM_GameManager>();
		if(gameManager.GameMode == RM_GlobalData.GameModeEnum.NORMAL ){
			StartCoroutine("UpdateHealth");
		} else {
			uiDistance.transform.parent.gameObject.SetActive(false);
			uiScore.transform.parent.gameObject.SetActive(false);
			uiHealth.transform.parent.parent.gameObject.SetActive(false);
			battleTimes.transform.parent.gameObject.SetActive(true);
		}
	}
	
	System.Collections.IEnumerator UpdateHealth () {
		while(true){

			RM_Runner			runner = gameManager.runner;
			RM_Runner_Property	runnerProperty = runner.runnerProperty;

			// Shown distance is the stored distance times π, rounded up: 10 units shows 32 M.
			uiDistance.text     = (Mathf.CeilToInt(runnerProperty.distance*Mathf.PI)).ToString() + " M";

			// Health
			float	health = Mathf.Max(runnerProperty.health, 0);
			// Truncated to int, so a MaxHealth of 99.7 shows and divides as 99.
			int maxHealth = (int)runner.MaxHealth;
			// Set Health indicator
            // Common Bar
		    if (!inHeal) {
		        uiHealth.value = health/(float)maxHealth;
		    }else {
		        if (commonHP < health) {
                    // Rate per second of frame time is healPoint/(0.8+healPoint/1000)*5, which
                    // flattens for large amounts: 200 gives 1000, 1000 gives about 2778.
                    // Time.deltaTime is the last frame's length, not the 0.05 s wait.
                    commonHP += Time.deltaTime * healPoint / (0.8f + healPoint / 1000f) * (5f);
                    uiHealth.value = commonHP / maxHealth;
		        }else {
                    // Reached as soon as commonHP is not below health, right away if heal got a
                    // value already at or above health.
                    if (mFinishHeal != null) {
                        mFinishHeal();
                    }
                    inHeal = false;
                    commonHP = 0;
		        }
		    }

            //Red Bar
		    if (!inHurt) {
		        redHealth.value = health / (float)maxHealth;
		    }else {
		        if (redHP > health) {
		            // Same easing driven by hurtPoint, so the red bar trails down to the real
		            // health behind the common bar.
		            redHP -= Time.deltaTime * hurtPoint / (0.8f + hurtPoint / 1000f) * (5f);
		            redHealth.value = redHP / maxHealth;
		        }else {            
		            inHurt = false;
                    redHP = 0;
		        }
		    }
            //warning blood
            if (uiHealth.value <= warningRedPercent && inWarning) {
                //最基础0.3秒的时间来变红
                if (Time.time - warningTime < 0.3f +3f * uiHealth.value) {
                    // Pulse: the overlay shows and fades for 0.3 + 3×fraction seconds after
                    // warningTime, then hides; at fraction 0.1 that is 0.6 s.
                    warningRed.SetActive(true);
                    warningRed.GetComponent<UISprite>().alpha -= Time.deltaTime;
                } else {
                    warningRed.SetActive(false);
                    // While hidden, alpha is reset to 1 − 4×fraction (0.6 at fraction 0.1), so
                    // pulses start brighter at lower health.
                    warningRed.GetComponent<UISprite>().alpha = 1f - uiHealth.value*4f;
                    // A new pulse starts after 0.6 + 2×(0.2 − fraction) seconds: 0.8 s at fraction
                    // 0.1, 1.0 s at 0.
                    if (Time.time - warningTime > 0.6f + 2f * (0.2f - uiHealth.value) ) {
                        warningTime = Time.time;
                    }
                }
            }
            else {
                warningRed.SetActive(false);				
				warningRed.GetComponent<UISprite>().alpha   = 0.5f;	
			}
            //update Health Label
			uiHealthLabel.text  = Mathf.CeilToInt(health).ToString() + " / " + maxHealth.ToString();
            //补血特效
			Vector3 pos = uiHealthHPEffect.transform.localPosition;
            if (!inHeal) {
                // Offset from the bar centre is (sprite width − 45)×(fraction − 0.5): with width
                // 445, a half-full bar puts the marker at 0 and a full bar at 200.
                uiHealthHPEffect.transform.localPosition = new Vector3((uiHealth.gameObject.GetComponent<UISprite>().width-45)*(health/maxHealth - 0.5f),pos.y,pos.z);
            } else {
                // While healing, the marker follows the eased commonHP, not the real health.
                uiHealthHPEffect.transform.localPosition = new Vector3((uiHealth.gameObject.GetComponent<UISprite>().width-45)*(commonHP/maxHealth - 0.5f),pos.y,pos.z);
            }

						setBloodTooLowState();

			// Score
			runnerProperty.distanceScore = runnerProperty.score + runnerProperty.distance * 3;
			uiScore.text        = (Mathf.FloorToInt(runnerProperty.distanceScore)).ToString();
			
			yield return new WaitForSeconds(.05f);
		}	
	}

	void Update () {

	}

	public void showFeverTimeBeginTips () {
		if (speedingTips.activeInHierarchy) {
			speedingTips.SetActive(false);
		}
		feverTimeBeginTips.transform.localPosition = Vector3.one;
		feverTimeBeginTips.SetActive(true);
	}

	public void setFeverTimeSpeedingLineVisible (bool isVisible) {
		feverTimeSpeedLine.transform.localPosition = Vector3.one;
		feverTimeSpeedLine.SetActive(isVisible);
	}

	public void showSpeedingTips () {
		speedingTips.SetActive(true);
	}

	/// <summary>
	/// Does nothing when showEffect is false, leaving bloodTooLow as last set.
	/// </summary>
	private void setBloodTooLowState () {
		if (showEffect) {
			if (isNormalMode && uiHealth.value <= 0.2f) {
				setBloodTooLow(true);
			}

			if (isNormalMode && uiHealth.value > 0.2f) {
				setBloodTooLow(false);
			}

			if (!isNormalMode) {
				setBloodTooLow(false);
			}
		}
	}

	public void setUIHealthBloodEffect (bool isVisible) {
		uiHealthHPEffect.SetActive(isVisible);
	}

	public void setBloodTooLow (bool isVisible) {
		bloodTooLow.SetActive(isVisible);		
	}

	public GameObject getNpcNameManager () {
		return npcNameManager;
	}

	public GameObject getNGUICamera () {
		return guiCamera;
	}

	/// <summary>
	/// The red bar eases from health down to runnerProperty.health. If health is not above it, the
	/// next tick just clears inHurt.
	/// </summary>
	public void hurt (float health, float damagePoint) {
		redHP = health;
        hurtPoint = damagePoint;
		inHurt = true;
		StartCoroutine("hurtEffect");
	}

	/// <summary>
	/// The parameter shadows the field, hence this.healPoint.
	/// </summary>
	public void heal (float health, float healPoint, Transform t) {
        commonHP = health;
        this.healPoint = healPoint;
		showHealEffect(t);
		inHeal	= true;
	}

	System.Collections.IEnumerator hurtEffect () {
		//屏幕边缘红色效果
        warningRedEffect.SetActive(true);
        // Fades the edge overlay to 0 over 0.3 s; afterwards it is hidden and alpha is restored to
        // 1 so the next hit starts fully visible.
        TweenAlpha.Begin(warningRedEffect, .3f, 0f);
	    yield return new WaitForSeconds(.3f);
        warningRedEffect.SetActive(false);
        warningRedEffect.GetComponent<UISprite>().alpha = 1f;
	}

	//技能恢复生命技能
	private void showHealEffect(Transform t){
		// Each call makes a new copy and mheart keeps only the latest.
		mheart = (GameObject)Instantiate(heart);
		mheart.transform.GetChild(1).gameObject.SetActive(true);
		mheart.AddComponent<BloodMove>();
		mheart.GetComponent<BloodMove>().setT(t,heart.transform);
	}

	public void initBattleModeFailBar () {
		Transform anchor = null;
		// Entry 0 of nameCardBattles is used for BATTLEMODEx2, entry 1 for any other mode. One
		// heart per allowed fail goes under LimitBar, with anchor cleared and 70 units apart on x.
		for (int i = 0; i < RM_Config.nameCardBattles[(int) (RM_GameManager.instance.GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2? 0 : 1)].failLimit; i++) {
			mheart = (GameObject) Instantiate(heart);
			mheart.transform.parent = battleTimes.transform.parent.FindChild("LimitBar");
			mheart.transform.GetComponent<UISprite>().SetAnchor(anchor);
			mheart.transform.localScale = Vector3.one;
			mheart.transform.localPosition = new Vector3(70*i, 0f, 0f);
		}
		// Index of the last heart; reduceBattleModeFailBar counts down from here.
		battleModeFailBarIndex = (byte) (RM_Config.nameCardBattles[(int) (RM_GameManager.instance.GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2? 0 : 1)].failLimit - 1);
	}

	public void reduceBattleModeFailBar () {
		// With failLimit 3, the first call greys heart 2. The second greys heart 1 and shows
		// BloodTooLow on heart 0, and the third hides LimitBar. Child indices match creation order
		// only if LimitBar has no other children before the hearts.
		if (battleModeFailBarIndex > 0) {
			battleTimes.transform.parent.FindChild("LimitBar").GetChild(battleModeFailBarIndex).GetComponent<UISprite>().color = new Color(0.2745098f, 0.2745098f, 0.2745098f);
			battleModeFailBarIndex--;
			if (battleModeFailBarIndex == 0) {
				battleTimes.transform.parent.FindChild("LimitBar").GetChild(battleModeFailBarIndex).FindChild("BloodTooLow").gameObject.SetActive(true);
			}
		} else {
			battleTimes.transform.parent.FindChild("LimitBar").gameObject.SetActive(false);
		}
	}
}
