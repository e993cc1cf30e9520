/*
 * Tracks the runner through a normal and a fever stage scene, deactivating the old one on each
 * switch, and adds the runner's x movement to its distance every physics step. SetupRunner must
 * run before SetupStages, and both after Start, since they read runnerTransform and gameManager.
 * Entering fever needs SwitchToFeverScene0 first, to save the camera and runner positions that
 * SwitchToNormalScene later restores. Prefab names and NPC skins are mapped to the current scene's
 * theme from RM_Config.
 */
using UnityEngine;
using System.Collections.Generic;

public class RM_StageManager : MonoBehaviour {
	public	delegate void	StageSpeedChanged ();

	/// <summary>
	/// Set in Start to 10 outside normal mode and 30 in normal mode, then passed to both scenes.
	/// </summary>
	float			preloadLength;
	
	public	RM_StageScene	stageSceneNormal;
	public	RM_StageScene	stageSceneFever;

	RM_GameManager	gameManager;
	RM_CameraController cameraController;
	RM_Runner 		runner;

	Transform		runnerTransform;
	
	RM_StageScene	currentStageScene;
	/// <summary>
	/// Runner position at the previous physics step. Every teleport resets it so the jump is not
	/// counted as distance.
	/// </summary>
	Vector3 lastPosition;

	Vector3			feverRunnerPosition;
	Vector3 		feverCameraPosition;

	Vector3 normalRunnerPosition;
	Vector3 normalCameraPosition;

	[HideInInspector]	public	bool			feverRush = false;
	[HideInInspector]	public	RM_NameplateBattleManager		nameplateBattleManager;	
	
	public StageSpeedChanged 		OnStageSpeedChanged;

	public float CurrentStageBlocksLength {
		get { return currentStageScene.CurrentStageBlocksLength; }
	}

	public bool IsReady {
		get { return stageSceneNormal.IsReady && stageSceneFever.IsReady; }
	}

	public bool 			IsFeverMode { get { return currentStageScene == stageSceneFever; } }
	public bool 			IsSpeedingTipsShow { get { return currentStageScene == stageSceneNormal; } } //主场景中某些情况下需要弹出"加速"等提示
	public int				Id { get { return currentStageScene.Id; } }
	
	void Awake () {
		nameplateBattleManager=gameObject.GetComponent<RM_NameplateBattleManager>();
	}
	
	// Use this for initialization
	void Start () {
		gameManager = RM_GameManager.instance;

		preloadLength = gameManager.GameMode != RM_GlobalData.GameModeEnum.NORMAL ? 10 : 30;

		stageSceneNormal.preloadLength	= preloadLength;
		stageSceneFever.preloadLength 	= preloadLength;
			
		feverRunnerPosition.Set (1, 3, 0);
		feverCameraPosition.Set (5.5f, 3, -10);
		
		// Replaces the 5.5 x set above with half the screen width in points.
		feverCameraPosition.x = gameManager.ScreenWidthInPointsHalf;
		
		stageSceneNormal.nameplateBattleManager = nameplateBattleManager;
		stageSceneNormal.ControllerConnectToBattleManager();
	}
	
	void FixedUpdate () {
		if (!gameManager.IsGaming) {
			return;
		}
		
		Vector3 position = runnerTransform.position;

		// Inside a battle zone no distance is added, but lastPosition still moves, so that travel
		// is never counted later.
		if (!nameplateBattleManager.IsInBattleZone) {
			float distanceStep		= position.x - lastPosition.x;
			runner.runnerProperty.distance	+= distanceStep;
		}

		currentStageScene.position = position;
		lastPosition			= currentStageScene.position;

		// Stage changes are checked only in the normal scene. On a change, listeners are notified
		// and the battle manager gets the new block's battleZone, skipped when no block is found.
		if (currentStageScene == stageSceneNormal) {
			bool changed = currentStageScene.IsStageChanged (position);
			if (changed) {
				if (OnStageSpeedChanged != null) {
					OnStageSpeedChanged ();
				}

				var stageBlock = currentStageScene.GetCurrentStageBlock(position);
				if (stageBlock != null) {
					nameplateBattleManager.InBattleZone(stageBlock.battleZone);
				}
			}
		}
	}
		
	public void SetupRunner (RM_Runner _runner) {
		runner 				= _runner;
		runnerTransform 	= runner.gameObject.transform;
	}
	
	public void SetupStages () {
		cameraController = gameManager.cameraController;
			
		// Both scenes load id 0, the fever one with true as second argument; the normal one starts
		// active.
		stageSceneNormal.Load (0, false);
		stageSceneFever.Load (0, true);
			
		currentStageScene 	= stageSceneNormal;
		currentStageScene.position = runnerTransform.position;
		lastPosition = currentStageScene.position;
		currentStageScene.SetActive (true);
	}

	/// <summary>
	/// Restores the positions saved by SwitchToFeverScene0 and reloads the fever scene so the next
	/// fever starts over. The normal stages are reset before reactivating. Only this switch fires
	/// OnStageSpeedChanged.
	/// </summary>
	public void SwitchToNormalScene () {
		currentStageScene.SetActive(false);

		cameraController.ResetPosition (normalCameraPosition, false);
        runner.ResetPosition(normalRunnerPosition);

		stageSceneFever.Load (0, true);
		
		currentStageScene 	= stageSceneNormal;
		currentStageScene.ResetStages ();

		currentStageScene.position = runnerTransform.position;
		lastPosition = currentStageScene.position;
		currentStageScene.SetActive (true);

		runner.runnerProperty.feverTimeFinish++;

		if (OnStageSpeedChanged != null) {
			OnStageSpeedChanged ();
		}
	}

	public void SwitchToFeverScene0 () {
		normalCameraPosition = cameraController.transform.position;
		normalRunnerPosition = runnerTransform.position;
	}


	/// <summary>
	/// Moves camera and runner to the fixed fever positions without saving the normal ones.
	/// </summary>
	public void SwitchToFeverScene () {
        currentStageScene.SetActive(false);
		
		cameraController.ResetPosition (feverCameraPosition, true);
        runner.ResetPosition(feverRunnerPosition);
		
		currentStageScene = stageSceneFever;
		currentStageScene.position = runnerTransform.position;
		lastPosition = currentStageScene.position;
		currentStageScene.SetActive (true);
		
		runner.runnerProperty.feverTimes++;
	}

	public void CloseGaps () {
		currentStageScene.CloseGaps ();
	}

	public void OpenGaps () {
		currentStageScene.OpenGaps ();
	}

	public void CloseGapsInCurrentStage () {
		currentStageScene.CloseGapsInCurrentStage (runnerTransform.position);
	}
		
	public virtual float GetStageSpeed () {
		return currentStageScene.GetStageSpeed (runnerTransform.position);
	}
	
	/// <summary>
	/// Coin variants share one name per kind. NpcHarmful takes the theme's harmful name, and any
	/// other name comes back unchanged: CoinSilverFly gives CoinFly.
	/// </summary>
	public string GetPrefabName (string name) {
		RM_Config.SceneTheme theme = GetSceneTheme(currentStageScene.Id);
		switch(name) {
		case "NpcHarmful" :
			{
				return theme.harmful;
			}
			
		case "CoinCopper" :
		case "CoinSilver" :
		case "CoinGold" :
			{
				return "CoinOrdinary";
			}
			
		case "CoinCopperFly" :
		case "CoinSilverFly" :
		case "CoinGoldFly" :
			{
				return "CoinFly";
			}
			
		case "CoinGemCopper" :
		case "CoinGemSilver" :
		case "CoinGemGold" :
			{
				return "CoinGem";
			}
		}
		
		return name;
	}
	
	public void SetNpcSkin (GameObject npc) {
		RM_Config.SceneTheme theme = GetSceneTheme(currentStageScene.Id);
		// Matches the exact object name; unknown names keep their skin. NpcStab uses RM_StabSkin.
		switch(npc.name) {
		case "NpcBig":
			{
				RM_NpcSkin npcSkin = npc.GetComponent<RM_NpcSkin> ();
				npcSkin.ChangeSkin (theme.big);
			} break;

		case "NpcSmall":
			{
				RM_NpcSkin npcSkin = npc.GetComponent<RM_NpcSkin> ();
				npcSkin.ChangeSkin (theme.small);
			} break;
			
		case "NpcWall":
			{
				RM_NpcSkin npcSkin = npc.GetComponent<RM_NpcSkin> ();
				npcSkin.ChangeSkin (theme.wall);
			} break;
			
		case "NpcStab":
			{
				RM_StabSkin npcSkin = npc.GetComponent<RM_StabSkin> ();
				npcSkin.ChangeSkin (theme.stab);
			} break;
			
		}
	}
	
	/// <summary>
	/// Linear search by id; an unknown id falls back to the first theme, and an empty sceneThemes
	/// array throws.
	/// </summary>
	public	RM_Config.SceneTheme GetSceneTheme (int themeId) {
		for (int i = 0, n = RM_Config.sceneThemes.Length; i < n; ++i) {
			if (themeId == RM_Config.sceneThemes[i].id) {
				return RM_Config.sceneThemes[i];
			}
		}
		
		return RM_Config.sceneThemes[0];
	}
	
	public	bool		IsInBattleZone 		{ get { return nameplateBattleManager.IsInBattleZone; } }
	/// <summary>
	/// Also true while the zone state is anything but ZoneNone, even outside the zone itself.
	/// </summary>
	public	bool		IsInBattleZoneScope	{ get { return nameplateBattleManager.IsInBattleZone || nameplateBattleManager.ZoneState != RM_NameplateBattleManager.ZONE_STATE.ZoneNone; } }
	public	bool		IsBattleZoneGaming	{ get { return nameplateBattleManager.IsProcessPressed; } }

}
