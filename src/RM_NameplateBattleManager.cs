/*
 * Runs the NPC challenge sections of a run. Advance adds up the distance run and sets ZoneState to
 * ZoneEntry once nextDistance is passed. GetStageBlock then hands out the zone's stage blocks in
 * order: one entry block, stay blocks, and an exit block. BattleStateDelegate or StartGameDelegate
 * set ZoneExit when a challenge ends. InBattleZone(true) turns on key handling and counts down
 * battleTimes; InBattleZone(false) releases the NPC and either schedules the next zone or ends the
 * mode. Key presses go to the star panel when the NPC has a positive RoleId, and to the plain
 * panel otherwise.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 挑战NPC的战斗管理器。
/// </summary>
public class RM_NameplateBattleManager : MonoBehaviour
{
    /// <summary>
    /// Challenges left in this run. Start sets it from the config tearLimit, and each zone entry
    /// takes one off. In the x2/x4 modes, reaching zero places the final flag, and leaving that
    /// zone ends the mode.
    /// </summary>
    public byte battleTimes;
    /// <summary>
    /// Set again on every NPC pick while RM_GlobalData.Starcard is above zero. It forces a role NPC
    /// to appear, and a win with it set uses up one item 19.
    /// </summary>
    private bool CanseeStar;   //是否出星卡
    /// <summary>
    /// 是否挑战成功。
    /// </summary>
    private bool battleSuceessed  { get; set; }
    /// <summary>
    /// Copied from the game manager in Start. The x2 mode reads nameCardBattles[0], and every other
    /// mode reads index 1.
    /// </summary>
    RM_GlobalData.GameModeEnum GameMode;

	/// <summary>
    /// 单例对象。
    /// </summary>
    public static RM_NameplateBattleManager instance;

    /// <summary>
    /// 初始化单例对象。
    /// </summary>
    void Awake()
    {
        // Set in Awake, so other scripts can reach the manager before any Start runs.
        instance = this;
    }

    /// <summary>
    /// 场景开始前的准备工作。
    /// </summary>
    void Start()
    {
        GameMode = RM_GameManager.instance.GameMode;
        tearTimes = 0;        // 挑战次数。
        successTimes = 0;     // 成功次数。
        failTimes = 0;        // 失败次数。
        // Both panels report to the same handler, so the result of either panel goes through
        // BattleStateDelegate.
        nameplateBattlePanel.OnBattleState += BattleStateDelegate;

        nameplateBattleStarPanel.OnBattleState += BattleStateDelegate;

        // 加载资源。
        loadRawAssetResources();

        // 第一次出现的距离。
        getNextDistance();
            // The star card count comes from the count of item 19. getRandomNpcId reads it and
            // BattleStateDelegate decrements it.
            RM_GlobalData.Starcard = (byte)RM_ItemProperty.GetItem(19).itemCount;
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
        {
            battleTimes = RM_Config.nameCardBattles[0].tearLimit;
        }
        else
        {
            battleTimes = RM_Config.nameCardBattles[1].tearLimit;
        }
        // Only the x2 and x4 modes show the challenge count and the fail bar.
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2 || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4) {
            RM_GameManager.instance.gameManagerUI.battleTimes.text = battleTimes.ToString();
            RM_GameManager.instance.gameManagerUI.initBattleModeFailBar();
        }
    }
	/// <summary>
    /// 释放键定时器。
    /// </summary>
    void Update()
    {
        // The challenge handlers set a one-second timer. When it runs out, key handling stops and
        // spawnTrigger is shown again. At 60 frames per second this takes about 60 frames.
        if (releasePressedTime > 0)
        {
            releasePressedTime -= Time.deltaTime;
            if (releasePressedTime <= 0)
            {
                releasePressedTime = 0;
                IsProcessPressed = false;

                // 技能相关。
                spawnTrigger.SetActive(true);
            }
        }
    }

	/// <summary>
    /// 是否是正在挑战中状态。
    /// </summary>
    private bool isGaming { get; set; }

    /// <summary>
    /// 是否处理按键事件。
    /// </summary>
    public bool IsProcessPressed { get; set; }

    /// <summary>
    /// 释放键定时器。
    /// </summary>
    float releasePressedTime;

    /// <summary>
    /// 处理左滑按钮。
    /// </summary>
    public bool ProcessSlipButton(bool slipPressed)
    {
        // Returns whether the manager is taking key input right now. A note is sent only on a
        // press edge, from false to true, so holding the button does not repeat it.
        if (IsProcessPressed)
        {
            if (lastSlipPressed != slipPressed && slipPressed)
            {
				// A positive RoleId means a role NPC was picked, which uses the star panel. RoleId
				// 0 uses the plain panel.
				if(targetNpc != null && targetNpc.RoleId > 0){
						nameplateBattleStarPanel.PushLeftNote();
				}
				else{
					nameplateBattlePanel.PushLeftNote();
				}
            }
            // The previous state is stored only while key handling is on.
            lastSlipPressed = slipPressed;
            return true;
        }
        return false;
    }
    private bool lastSlipPressed = false;

    /// <summary>
    /// 处理右滑按钮。
    /// </summary>
    public bool ProcessJumpButton(bool jumpPressed)
    {
        if (IsProcessPressed)
        {
            // Same edge and panel rules as ProcessSlipButton, for the right note.
            if (lastJumpPressed != jumpPressed && jumpPressed)
            {
				if(targetNpc != null && targetNpc.RoleId > 0){
						nameplateBattleStarPanel.PushRightNote();
				}
				else{
					nameplateBattlePanel.PushRightNote();
				}
            }
            lastJumpPressed = jumpPressed;
            return true;
        }
        return false;
    }
    private bool lastJumpPressed = false;

    /// <summary>
    /// 处理上滑按钮。
    /// </summary>
    public bool ProcessUpButton(bool upPressed)
    {
        if (IsProcessPressed)
        {
            // Same edge and panel rules as ProcessSlipButton, for the up note.
            if (lastUpPressed != upPressed && upPressed)
            {
				if(targetNpc != null && targetNpc.RoleId > 0){
						nameplateBattleStarPanel.PushUpNote();
				}
				else{
					nameplateBattlePanel.PushUpNote();
				}
            }
            lastUpPressed = upPressed;
            return true;
        }
        return false;
    }
    private bool lastUpPressed = false;

    /// <summary>
    /// 处理下滑按钮。
    /// </summary>
    public bool ProcessDownButton(bool downPressed)
    {
        if (IsProcessPressed)
        {
            // Same edge and panel rules as ProcessSlipButton, for the down note.
            if (lastDownPressed != downPressed && downPressed)
            {
				if(targetNpc != null && targetNpc.RoleId > 0){
						nameplateBattleStarPanel.PushDownNote();
				}
				else{
					nameplateBattlePanel.PushDownNote();
				}
            }
            lastDownPressed = downPressed;
            return true;
        }
        return false;
    }
    private bool lastDownPressed = false;

    #region 战斗区预制件贴图

    /// <summary>
    /// Turned back on by Update when the release timer reaches zero.
    /// </summary>
    public GameObject spawnTrigger;
	public RM_ControllerButtons controllerButtons;
	
    /// <summary>
    /// 战斗区开始。
    /// </summary>
    public GameObject battleZoneEntry;

    /// <summary>
    /// 战斗区持续。
    /// </summary>
    public GameObject battleZoneStay;

    /// <summary>
    /// 战斗区结束。
    /// </summary>
    public GameObject battleZoneExit;

    //挑战次数
    private uint tearTimes;

    //成功次数
    private uint successTimes;

    //失败次数
    private uint failTimes;

    #endregion

    #region 技能

    /// <summary>
    /// startGameImplement sets Startin when a panel opens. A win sets Exitout and a loss sets
    /// Failout. pauseend clears all three after five seconds of unpaused time.
    /// </summary>
    [HideInInspector]
	public bool Startin; //开始
    [HideInInspector]
	public bool Exitout; //退出
    [HideInInspector]
	public bool Failout; //挑战失败
    [HideInInspector]
    public RM_StaminaPotionController staminaPotionController;

    /// <summary>
    /// 武装精灵箱出现计数器。
    /// </summary>
    [HideInInspector]
    public RM_SuitcaseController suitcaseController;

    #endregion

    #region 画面加载

    /// <summary>
    /// 游戏总进度。
    /// </summary>
    private float totalSceneLength { get; set; }

    /// <summary>
    /// 战斗区进度。
    /// </summary>
    private float totalBattleZoneLength { get; set; }

    /// <summary>
    /// 当前角色对象。
    /// </summary>
    private RM_NpcRunner targetNpc { get; set; }

    /// <summary>
    /// 游戏前就加载完毕。
    /// </summary>
    private void loadRawAssetResources()
    {
        // In BATTLEMODE the three zone prefabs come from tearStageBlocks[0]. In other modes all
        // three load the same sbPrefab.
        BundleAsset asset = (BundleAsset)ResourceManager.FindAsset("stage_block", eContentType.AssetBundles);

        if (RM_GameManager.instance.GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE)
        {
            battleZoneEntry = (GameObject)asset.Content.Load(RM_Config.tearStageBlocks[0].zoneEntry, typeof(GameObject));
            battleZoneStay = (GameObject)asset.Content.Load(RM_Config.tearStageBlocks[0].zoneStay, typeof(GameObject));
            battleZoneExit = (GameObject)asset.Content.Load(RM_Config.tearStageBlocks[0].zoneExit, typeof(GameObject));
        }
        else
        {
            battleZoneEntry = (GameObject)asset.Content.Load(RM_Config.nameCardBattles[0].sbPrefab, typeof(GameObject));
            battleZoneStay = (GameObject)asset.Content.Load(RM_Config.nameCardBattles[0].sbPrefab, typeof(GameObject));
            battleZoneExit = (GameObject)asset.Content.Load(RM_Config.nameCardBattles[0].sbPrefab, typeof(GameObject));
        }

        // Runs after all three loads, so each prefab is fetched before the content is unloaded and
        // set to null.
        asset.Content.Unload(false);
        asset.Content = null;

    }

    public ZONE_STATE ZoneState { get; private set; }
    /// <summary>
    /// A zone moves from ZoneNone to Entry, then Stay, then Exit, and back to None.
    /// </summary>
    public enum ZONE_STATE
    {
        ZoneNone = 0,   // 没有状态。
        ZoneEntry = 1,  // 战斗区开始。
        ZoneStay = 2,   // 战斗区持续。
        ZoneExit = 3    // 战斗区结束。
    }


    /// <summary>
    /// 获取战斗区贴图。
    /// </summary>
    public StageBlock GetStageBlock()
    {
        // Null means no battle block is due.
        if (ZoneState == ZONE_STATE.ZoneNone) return null;

        StageBlock stageBlock = new StageBlock();

        switch (ZoneState)
        {
            case ZONE_STATE.ZoneEntry:
                // The state moves to Stay at once, so each zone gets exactly one entry block.
                ZoneState = ZONE_STATE.ZoneStay;
                totalBattleZoneLength = 0;

                stageBlock.gameObject = battleZoneEntry;
                // The NPC is picked here, when the entry block is handed out, so CanseeStar and
                // RoleId are fixed for the whole zone.
                byte npcId = getRandomNpcId();

                targetNpc = RM_GameManager.instance.gameManagerPlayer.GetNpcRole(npcId);
                targetNpc.RoleId = npcId;
                // The handler is removed again in InBattleZone(false) before the NPC is hidden.
                targetNpc.OnStartGame += StartGameDelegate;
                // The NPC is placed at the current scene distance, 2 units up.
                targetNpc.transform.position = new Vector3(totalSceneLength, 2f, 0);
				targetNpc.gameObject.transform.FindChild("Effect").gameObject.SetActive(false);
                targetNpc.gameObject.SetActive(true);
                if((GameObject.Find("Runner")!=null)){
                    GameObject.Find("Runner").GetComponent<RM_Runner_Animation>().changeCloth(RM_GameManager.instance.runner.clothId);
                }
                RM_GameManager.instance.gameManagerPlayer.npcRunner = targetNpc;
                // Cleared so that GeneratePotion only reacts to a win in this zone.
                battleSuceessed = false;
                break;

            // Stay blocks keep coming until a challenge result sets ZoneExit.
            case ZONE_STATE.ZoneStay:
                stageBlock.gameObject = battleZoneStay;
                break;

            // The panel is closed with the same RoleId test that opened it.
            case ZONE_STATE.ZoneExit:
                ZoneState = ZONE_STATE.ZoneNone;
                stageBlock.gameObject = battleZoneExit;
                if (targetNpc != null && targetNpc.RoleId > 0) {
                    nameplateBattleStarPanel.Close();
                } else {
                    nameplateBattlePanel.Close();
                }
                break;
        }

        // Zone lengths add up. For example, entry 20 plus three stays of 20 plus exit 20 gives
        // 100.
        stageBlock.length = RM_StageLoader.GetStageLength(stageBlock.gameObject);
        stageBlock.battleZone = true;
        totalBattleZoneLength += stageBlock.length;

        // 处理特殊道具。
        if (ZoneState == ZONE_STATE.ZoneNone && RM_GlobalData.tutorialState != 1)
        {
            staminaPotionController.AdvanceNextDistance(totalBattleZoneLength);
            suitcaseController.AdvanceNextDistance(totalBattleZoneLength);
        }

        return stageBlock;
    }

    #endregion
    /// <summary>
    /// 出如遇到挑战NPC的标志。
    /// </summary>
    public void TutorialStart()
    {
        // Starts a zone without the distance check, but only if none is active.
        if (ZoneState == ZONE_STATE.ZoneNone && !IsInBattleZone)
        {
            ZoneState = ZONE_STATE.ZoneEntry;
        }
    }
    public void Advance(float distance)
    {
        totalSceneLength += distance;
        // totalSceneLength keeps growing, so once it passes nextDistance this check passes on
        // every call until a zone starts. For example, with nextDistance 500, going from 498 by 5
        // gives 503, and entry is armed. Rush and isGQmodel hold it back.
        if (totalSceneLength >= nextDistance && !RM_GameManager.instance.runner.IsOpenRush && !RM_GlobalData.isGQmodel)
        {
            if (ZoneState == ZONE_STATE.ZoneNone && !IsInBattleZone)
            {
                ZoneState = ZONE_STATE.ZoneEntry;
            }
        }
    }

    /// <summary>
    /// 得到NPC随机ID。
    /// </summary>
    /// <returns></returns>
    protected virtual byte getRandomNpcId()
    {
        // Recomputed on every pick from the current star card count.
        if (RM_GlobalData.Starcard > 0)
        {
            CanseeStar = true;
        }
        else
        {
            CanseeStar = false;            
        }

        // Tutorial state 1 always gives role 2; CanseeStar has still been updated above.
        if (RM_GlobalData.tutorialState == 1)
        {
            return 2;
        }
        // 随机NPC。
        byte id = 0;
        // In BATTLEMODE a role appears only with nameplates left or a star card, and then only if
        // the roll is at or below roleAppearChance, unless there is a star card. For example, a
        // roll of 0.3 against 0.5 gives a random unlocked role, and 0.7 gives 0.
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE)
        {
            if (RM_Common.GameProperty.nameplateRemains > 0 || CanseeStar) // 新角色
            {
                if (Random.Range(0f, 1f) <= (float)RM_Config.tearTags[0].roleAppearChance || CanseeStar) // 几率小于nameTag.roleAppearChance(0.5)就会出现
                {
                    byte[] roleIds = RM_Common.UserProperty.unlockRoleId;
                    // The integer Random.Range excludes its maximum, so the index stays inside the
                    // array.
                    int randomIndex = Random.Range(0, roleIds.Length);
                    id = roleIds[randomIndex];
                }
            }
        }
        else
        {
            // Other modes roll against starProbability for their config index. A star card skips
            // the roll.
            if (Random.Range(0f, 1f) <= (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2 ? (float)RM_Config.nameCardBattles[0].starProbability : (float)RM_Config.nameCardBattles[1].starProbability) || CanseeStar) // 几率小于nameTag.roleAppearChance(0.5)就会出现
            {
                byte[] roleIds = RM_Common.UserProperty.unlockRoleId;
                int randomIndex = Random.Range(0, roleIds.Length);
                id = roleIds[randomIndex];
            }
        }

        // 0 means no role NPC, which leads to the plain panel.
        return id;
    }
    
    /// <summary>
    /// 下次遇到挑战NPC的距离。
    /// </summary>
    private float nextDistance { get; set; }

    /// <summary>
    /// 下次遇到挑战NPC的距离。
    /// </summary>
    void getNextDistance()
    {
        // The first zone is a random distance between minDistance and maxDistance. Each later zone
        // adds distanceIncrease plus distanceIncreaseAdd times tearTimes. For example, with
        // increase 200, add 50 and tearTimes 2, the next zone is 300 further on. In other modes
        // both give 0, so the next zone is armed on the next Advance.
        RM_Config.TearTag tag = RM_Config.tearTags[0];
        if (tearTimes == 0)      // 第一次遇到。
        {
            nextDistance = GameMode != RM_GlobalData.GameModeEnum.BATTLEMODE ? 0 : Random.Range((float)tag.minDistance, (float)tag.maxDistance);
        }
        else
        {
            nextDistance += GameMode != RM_GlobalData.GameModeEnum.BATTLEMODE ? 0 : tag.distanceIncrease + tag.distanceIncreaseAdd * tearTimes;
        }
    }

    /// <summary>
    /// 游戏参数。
    /// </summary>
    /// <param name="notesCount">音符个数。</param>
    /// <param name="intervalTime">计时长度。</param>
    void getGameParamters(ref int notesCount, ref float intervalTime)
    {
        // In BATTLEMODE, notes = arrowAmount + tearTimes − arrowReduce; for example 4 + 3 − 1 = 6.
        // Time = baseTime × (1 + percent) × multiplier^((tearTimes+1)/2) + addition, where the
        // halving is integer division. For example, base 3, multiplier 0.9 and tearTimes 3 give 3
        // × 0.81 = 2.43.
        RM_Config.Role configRole = RM_ConfigRole.GetConfigRole(targetNpc.RoleId);
        float baseTime, timeMultiplier;
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE)
        {
            // 时间基准。
            baseTime = (float)RM_Config.tearTags[0].baseTime;

            // 时间乘数。
            timeMultiplier = (float)RM_Config.tearTags[0].timeMultiplier;

            // 挑战音符个数 = 角色初始值 + floor(挑战次数) - 增减部分。
            notesCount = (int)(configRole.arrowAmount + (tearTimes == 0 ? 0 : Mathf.Floor(tearTimes)) - RM_Common.GameProperty.nameBattleArrowReduce);

            // 计时长度 = 时间基准 * (1 + 百分比增加部分) * 时间乘数^(floor((挑战次数+1)/2)) + 增加部分。
            intervalTime = baseTime * (1 + RM_Common.GameProperty.nameBattleTimeAddPercent) * Mathf.Pow(timeMultiplier, Mathf.Floor((tearTimes + 1) / 2)) + RM_Common.GameProperty.nameBattleTimeAddition;
        }
        else
        {
            // Other modes: notes grow by (tearTimes + arrowAddNum) / arrowAddInterval, truncated,
            // so tearTimes 5, addNum 1 and interval 3 add 2. Time drops by timeReduceValue for
            // each attempt from timeReduceNo on. For example, initTime 5, reduceNo 3, value 0.2
            // and tearTimes 4 give 5 − 2 × 0.2 = 4.6.
            baseTime = (float)RM_Config.nameCardBattles[(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2) ? 0 : 1].initTime;
            ///挑战音符个数 = 角色初始值+（floor（挑战次数+增加初值）/每次增加）-增减部分；
            notesCount = configRole.arrowAmount + (int)((tearTimes + RM_Config.nameCardBattles[(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2) ? 0 : 1].arrowAddNum) / RM_Config.nameCardBattles[(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2) ? 0 : 1].arrowAddInterval) - RM_Common.GameProperty.nameBattleArrowReduce;
            byte timeReduceNo=RM_Config.nameCardBattles[(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)? 0 : 1].timeReduceNo;
            intervalTime = baseTime - (tearTimes < timeReduceNo ? 0 : ((float)(tearTimes - timeReduceNo + 1) * (float)RM_Config.nameCardBattles[(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2) ? 0 : 1].timeReduceValue));

        }
	}

#region 挑战结束

    /// <summary>
    /// 游戏状态变化。
    /// </summary>
    void BattleStateDelegate(bool success)
    {

        if (success)
        {
			targetNpc.FallDown();
				// && binds before ||. The special attack plays when the active runner is the
				// current one with role id 5, or the next one with nextRole 5.
				if(RM_GameManager.instance.runner == RM_GameManager.instance.gameManagerPlayer.runner && RM_Common.RoleProperty.id == 5 ||
					RM_GameManager.instance.runner == RM_GameManager.instance.gameManagerPlayer.nextRunner && RM_Common.UserProperty.nextRole == 5){
					RM_GameManager.instance.runner.runnerAnimation.PlayAttackForLichen();
				}else{
					RM_GameManager.instance.runner.runnerAnimation.PlayEffectAttack();
				}
				
				RM_SoundManager.PlaySound("ClipNamePlate");
            // This counts wins on the runner. The local tearTimes below counts every attempt.
            RM_GameManager.instance.runner.runnerProperty.tearTimes++; // 成功的时候，+1次挑战
            // Only role NPCs give a nameplate. The remaining count stops at zero.
            if (targetNpc.RoleId > 0)
            {
                RM_GameManager.instance.runner.runnerProperty.nameplateAdd(targetNpc.RoleId, 1); // 名牌收集。
                if (RM_Common.GameProperty.nameplateRemains > 0)
                {
                    RM_Common.GameProperty.nameplateRemains--;
                }
            }
            RM_SoundManager.PlaySound("ClipCheer");
            battleSuceessed = true;
			Startin = false;
			Exitout = true;
			// A star card is used up only on a win.
			if(CanseeStar){
				RM_Common.ItemProperty.addUsedItem (19);
      		  RM_GlobalData.Starcard--;
				CanseeStar = false;
			}

			runner=GameObject.Find("Runner").gameObject;
			// The life launcher is BATTLEMODE only. The collector is turned on when the role's
			// skill1 or the worn cloth's skill is 25.
			if(GameMode==RM_GlobalData.GameModeEnum.BATTLEMODE) {
				GameObject g = RM_PoolManager.GetObject("ItemLauncher");
				g.SetActive(true);
				g.transform.position = runner.transform.position;
				if(RM_ConfigRole.GetConfigRole(RM_GameManager.instance.runner.roleID).skill1 == 25 || (RM_GameManager.instance.runner.clothId != 0 && RM_ConfigCloth.GetConfigCloth((byte)RM_GameManager.instance.runner.clothId).skillId == 25)) {
					RM_GameManager.instance.cameraController.transform.FindChild("LifeCollector").GetComponent<RM_Catalyst>().SetActive(true);
				}
				g.GetComponent<RM_Launcher>().Launch("NameLife", false);
			}

			// The card shows 0.6 seconds later, at the runner's transform.
			StartCoroutine(tearCard(runner.transform,targetNpc.RoleId));

			
        }
        else
        {
            battleSuceessed = false;

			// The failure sign follows the same RoleId test as the panels.
			if(targetNpc != null && targetNpc.RoleId > 0){
					signBattleStarFailed.SetActive(true);
			}
			else{
				signBattleFailed.SetActive(true);
			}
            targetNpc.Escape();
			Startin = false;
			Failout = true;

            // In x2/x4 each loss counts toward the fail limit and may end the mode.
            if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2 || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4) {
                TearFail();
            }
        }

        // Both outcomes end the same way. ZoneExit makes the next GetStageBlock return the exit
        // block, and key input stays on for one more second.
        StartCoroutine(pauseend());
        ZoneState = RM_NameplateBattleManager.ZONE_STATE.ZoneExit;

        releasePressedTime = 1f;

        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
        {
            controllerButtons.SwitchToNormalMode();
        }
        // Incremented after this challenge's parameters were read, so the next zone uses the
        // higher count.
        tearTimes++;
	}

    /// <summary>
    /// 显示胜利效果。
    /// </summary>
    private IEnumerator tearCard(Transform t,byte id)
    {
        // 0.6 second delay. A positive id shows the star card view.
        yield return new WaitForSeconds(0.6f);
		if(id>0){
          nameStarCard.showNameCards(t,id);

		}else{
          nameCard.showNameCards(t,id);
		}
    }

    /// <summary>
    /// 智能屏蔽反应过度的玩家
    /// </summary>
    /// <returns>The end.</returns>
    private IEnumerator pauseend()
    {
		// Counts five seconds of unpaused time; while the game is paused the loop keeps waiting
		// but the time does not go down.
		float waittime = 5f;
		while (waittime > 0)
		{
			yield return new WaitForFixedUpdate();
			if(!RM_GameManager.instance.IsPause){
				waittime -= Time.deltaTime;
			}
		}

        Startin = false;
        Exitout = false;
        Failout = false;
    }

    /// <summary>
    /// 游戏开始。
    /// </summary>
    protected virtual void StartGameDelegate()
    {
        // When the NPC starts the game while the runner is in a dead rush or dead, the challenge
        // fails at once without a panel. It still sets ZoneExit, the release timer and the attempt
        // count like a normal loss, but without the star sign or TearFail.
        if (RM_GameManager.instance.runner.IsDeadRush || RM_GameManager.instance.runner.IsDie)
        {
            signBattleFailed.SetActive(true);
            targetNpc.Escape();
            Startin = false;
            Failout = true;

            ZoneState = RM_NameplateBattleManager.ZONE_STATE.ZoneExit;
            releasePressedTime = 1f;

            if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
            {
                controllerButtons.SwitchToNormalMode();
            }
            tearTimes++;

            return;
        }

        startGameImplement();
    }

    /// <summary>
    /// 挑战,实现
    /// </summary>
    void startGameImplement()
    {
        // getGameParamters overwrites both starting values in every mode.
        int notesCount = 4;
        float intervalTime = 3;
        getGameParamters(ref notesCount, ref intervalTime);

        // Tutorial state 1 gets a time so large that it acts as no limit.
        if (RM_GlobalData.tutorialState == 1)
        {
            intervalTime = 99999f;
        }

		if(targetNpc != null && targetNpc.RoleId > 0){
				nameplateBattleStarPanel.Open(notesCount, intervalTime);
		}
		else{
			nameplateBattlePanel.Open(notesCount, intervalTime);
		}

        Startin = true;
	}

    #endregion

    /// <summary>
    /// 生成道具
    /// </summary>
    /// <param name="root">Root.</param>
    /// <param name="regeneration">Regeneration.</param>
    void generatePotion(Transform root, float regeneration) 
    {
        // Only BATTLEMODE drops items. The "Item" child is reused or created, and each call adds a
        // new ItemLife holding a sphere collider and a spawner with the given value.
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE)
        {
            Transform item = root.FindChild("Item");
            if (item == null)
            {
                item = new GameObject { name = "Item", transform = { parent = root } }.transform;
                item.localPosition = Vector3.zero;
            }

			GameObject lifeObj = new GameObject();
			lifeObj.transform.parent = item;
			lifeObj.transform.localPosition = new Vector3(0.5f, 2.5f, 0f);
			lifeObj.name = "ItemLife";
			lifeObj.AddComponent<SphereCollider>();
			lifeObj.AddComponent<RM_Spawner>().param = regeneration;

        }
    }

    /// <summary>
    /// 释放道具。
    /// </summary>
    public void GeneratePotion(Transform root)
    {
        // Fires once per win, because the flag is cleared right after the item is made.
        if (battleSuceessed)
        {
            generatePotion(root, RM_Config.tearTags[0].recoverStamina);
            battleSuceessed = false;
        }
    }

	#region 战斗区场景切换

	/// <summary>
	/// 在战斗区了吗?
	/// </summary>
	public bool IsInBattleZone { get; private set; }

	/// <summary>
	/// 在战斗区。
	/// </summary>
	/// <param name="inBattleZone">if set to <c>true</c> in battle zone.</param>
	public void InBattleZone(bool inBattleZone)
	{
		// Acts only on a change of state. While in a dead rush, entering skips all setup, but
		// IsInBattleZone still becomes true below.
		if (!IsInBattleZone && inBattleZone)
		{
            if (!RM_GameManager.instance.runner.IsDeadRush)
            {
                RM_GameManager.instance.runner.ClearFullscreen();
                RM_GameManager.instance.runner.ClearRushEffect();

                IsProcessPressed = true;
                if(targetNpc != null && targetNpc.RoleId > 0){
                    // The name sprites are set from RoleId only past tutorial state 1.
                    if (RM_GlobalData.tutorialState > 1)
                    {
                        signBattleStarStart.transform.FindChild("si").FindChild("Name").GetComponent<UISprite>().spriteName = targetNpc.RoleId.ToString();
                        signBattleStarStart.transform.FindChild("faxian").FindChild("Name").GetComponent<UISprite>().spriteName = targetNpc.RoleId.ToString();
                    }
                    signBattleStarStart.SetActive(true);
                }
                else{
                    signBattleStart.SetActive(true);
                }

                // Decremented on each zone entry in every mode; only x2/x4 show it.
                battleTimes--;
                // 在战斗模式下减少战斗的次数。
                if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2 || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4) {
                    RM_GameManager.instance.gameManagerUI.battleTimes.text = battleTimes.ToString();
                    // At zero, the final flag is placed in world space 45 units ahead of the
                    // runner at height 2.2. It is then reparented to this manager so it stays
                    // where it is instead of moving with the runner.
                    if (battleTimes == 0) {
                        GameObject g = Instantiate(FinalFlag) as GameObject;
                        if (runner == null) {
                            runner = GameObject.Find("Runner");
                        }
                        g.transform.parent = runner.transform;
                        g.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        g.transform.position = new Vector3(runner.transform.position.x + 45, 2.2f, 0);

                        g.transform.parent = transform;
                    }
                }

                // 滚动战斗音乐。
                RM_SoundManager.PlaySound("simingpai");
                // The music is halved while the challenge jingle plays; relayMusic puts it back
                // 1.6 seconds later.
                RM_SoundManager.MusicVolume(0.5f);
                Invoke("relayMusic", 1.6f);
                // Every object tagged Background fades to dark grey over two seconds.
                GameObject[] goBG = GameObject.FindGameObjectsWithTag("Background");
                Color color = new Color(0.2f, 0.2f, 0.2f, 1);
                for (int i = 0; i < goBG.Length; i++)
                {
                    iTween.ColorTo(goBG[i], iTween.Hash("color", color, "time", 2f));
                }

                if(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
                {
                    controllerButtons.SwitchToNameplateMode();
                }
            }
		}
		else if (IsInBattleZone && !inBattleZone)
		{
			if (targetNpc != null)
			{
				// The handler is removed before the NPC is hidden and cleared, so a reused NPC
				// does not call it twice.
				if (targetNpc.OnStartGame != null)
				{
					targetNpc.OnStartGame -= StartGameDelegate;
				}
				targetNpc.gameObject.SetActive(false);
				targetNpc = null;

				RM_GameManager.instance.gameManagerPlayer.npcRunner = null;
			}
            //如果是无限模式
            if(RM_GameManager.instance.GameMode == RM_GlobalData.GameModeEnum.BATTLEMODE)
            {
				getNextDistance();                
            }
            // 如果有剩余挑战次数。
            else if (battleTimes > 0)
            {
                getNextDistance();
            }
            else
            {
                StartCoroutine(relayToEnd());
            }
		}

		// Stored last, so the tests above compare against the previous value, and repeated calls
		// with the same value do nothing.
		IsInBattleZone = inBattleZone;
	}

    /// <summary>
    /// For example, with failLimit 3 the third loss ends the mode as a failure.
    /// </summary>
    private void TearFail() {
        failTimes++;
        RM_GameManager.instance.gameManagerUI.reduceBattleModeFailBar();
        if (failTimes >= RM_Config.nameCardBattles[(GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2) ? 0 : 1].failLimit) {
            EndBattleMode(true);
        }
    }

    /// <summary>
    /// Hides both panels and the pause button. A failure plays the death animation first, and
    /// relayToEnd then calls this again without fail, which pauses the game and shows the end
    /// screen. Both outcomes reach the same screen.
    /// </summary>
    private void EndBattleMode(bool fail = false) {
        nameplateBattleStarPanel.gameObject.SetActive(false);
        nameplateBattlePanel.gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("UIroot").transform.FindChild("Pause Button").gameObject.SetActive(false);
        // End.
        if (fail)
        {
            BattleModeFail = true;
            runner = GameObject.Find("Runner");
            if (runner != null)
            {
                runner.GetComponent<BoneAnimation>().Play("die");
            }
            StartCoroutine(relayToEnd());
        }
        else
        {
            RM_GameManager.instance.PauseButton();
            GameObject R = Instantiate(NameBattleModeEnd) as GameObject;
            R.transform.localPosition = Vector3.zero;
        }
    }

    
    [HideInInspector]
    public bool BattleModeFail;

    /// <summary>
    /// Used by the failure path and by leaving the last zone with no challenges left.
    /// </summary>
    private IEnumerator relayToEnd()
    {
        yield return new WaitForSeconds(0.6f);
        EndBattleMode();
    }


    /// <summary>
    /// 滚动游戏原音乐。
    /// </summary>
    void relayMusic()
    {
        RM_SoundManager.MusicVolume(1f);
    }

	#endregion

    /// <summary>
    /// Shown on entering a zone with a plain NPC.
    /// </summary>
    public GameObject signBattleStart;

    /// <summary>
    /// 挑战成功的标志。
    /// </summary>
    public GameObject signBattleSuccessful;
    
    /// <summary>
    /// 挑战失败的标志。
    /// </summary>
    public GameObject signBattleFailed;

    /// <summary>
    /// The star versions of the signs are used when the NPC's RoleId is positive.
    /// </summary>
    public GameObject signBattleStarStart;
    public GameObject signBattleStarSuccessful;
    public GameObject signBattleStarFailed;
    public GameObject NameBattleModeEnd;
    public GameObject FinalFlag;
    /// <summary>
    /// Found by the name "Runner" when needed, and kept for placing the final flag and cards.
    /// </summary>
    GameObject runner;
    /// <summary>
    /// The star panel serves role NPCs and the plain panel serves RoleId 0. Start subscribes both
    /// to BattleStateDelegate.
    /// </summary>
    public RM_NameplateBattlePanel nameplateBattlePanel, nameplateBattleStarPanel;
    /// <summary>
    /// tearCard picks the star card view for a positive id.
    /// </summary>
    public RM_NameCards nameCard, nameStarCard;
}
