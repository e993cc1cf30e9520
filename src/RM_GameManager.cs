/*
 * Runs a side-scrolling runner level as a per-frame state machine: Update calls processState,
 * which dispatches on State, and most handlers do their one step and set the next State. Setup
 * runs PreRole, PreStage, Stage and OpenAutoItem before reaching Gaming, where touch and keyboard
 * input is read and the runner is updated. A death reported through SetRunnerDie leads through the
 * ending-item, relay and revive dialogs, waiting on each to close, and finally reaches Settle.
 * Pause, fever mode, stage speed changes, relays and revives all write the shared State and
 * ForwardSpeed, so they interleave with the dispatch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RM_GameManager : MonoBehaviour
{
	/// <summary>
	/// Paused has no handler in processState, so nothing is stepped per frame while paused;
	/// onGamePause saves the previous state and restores it on resume.
	/// </summary>
	public enum STATE
	{
		PreRole,
		PreStage,
		Stage,
		Gaming,
		Paused,
		RoleRelay,
		OpenAutoItem,
		EndAutoItem,
		EndTip,
		PreEndManualItem,
		EndManualItem,
		PreEndRelay,
		EndRelay,
		PreEndRevive,
		EndRevive,
		Settle
	}

	/// <summary>
	/// Copied into Physics.gravity in Start; pausing saves and zeroes the global gravity and
	/// resuming restores the saved value.
	/// </summary>
	public Vector3 gravity = new Vector3(0, -9.81f, 0);
	public Vector3 glideGravity = new Vector3(0, -2.45f, 0);
	public float glideTime = 2;
	
	public GameObject FeverStart;
	public GameObject FeverOver;	
	public GameObject NameBattleBtn;
	public GameObject leftUpBtn, leftDownBtn, rightUpBtn, rightDownBtn, other;
	
	/// <summary>
	/// Set in Awake to the most recent instance; other code and the static helpers reach the
	/// manager through this field.
	/// </summary>
	public static RM_GameManager instance = null; 
    public RM_CameraController cameraController = null;
    public RM_StageManager stageManager { get; private set; }
    public RM_FeverTimeController feverController { get; private set; }
	public RM_ReSpawnTrigger respawnTrigger { get; private set; }
	public RM_Runner runner { get; set; }
	public RM_Runner_Pet runnerPet { get; set; }
	public RM_GameManager_Property gameManagerProperty { get; private set; }
	public RM_GameManager_Player gameManagerPlayer { get; private set; }
	public RM_GameManager_UI gameManagerUI { get; private set; }
	public GameObject pauseScreen;
	public GameObject openingItemDialog, endingItemDialog, resurrectionDialog, gameEndDialog;
	public GameObject _RandomTask;
	public GameObject feverStartSprite;
	
	public GameObject blackRunner;
	public GameObject Guochang;
	/// <summary>
	/// Update does nothing until this is true, so the state machine waits for the transition to
	/// finish (or is released at once in non-classic modes or during the tutorial).
	/// </summary>
	bool GuochangFinished = false;

	[HideInInspector]
	public bool releasePausedStateFromSDK = false;
	public float ForwardSpeed { get; private set; }
	public float deltaTime { get; private set; }
	public float ScreenWidthInPixels { get; private set; }
	public float ScreenWidthInPixelsHalf { get; private set; }
	public float ScreenHeightInPixels { get; private set; }
	public float ScreenHeightInPixelsHalf { get; private set; }
	public float ScreenWidthInPoints { get; private set; }
	public float ScreenWidthInPointsHalf { get; private set; }
	public float ScreenHeightInPoints { get; private set; }
	public float ScreenHeightInPointsHalf { get; private set; }
	// acces the current state
	public STATE State { get; set; }
	public bool IsPause { get; private set; }
	public bool IsGaming { get { return State == STATE.Gaming; } }

	/// <summary>
	/// Touch tracking for the two screen halves; fingerId -1 means no finger is held on that half.
	/// </summary>
	private ButtonState buttonJumpState;
	private ButtonState buttonSlipState;
	private ButtonState buttonUpState;
	private ButtonState buttonDownState;
	/// <summary>
	/// Keyboard and button flags; checkUserInput overwrites the jump and slip ones from the arrow
	/// keys every Gaming frame outside BATTLEMODEx4.
	/// </summary>
	private bool jumpKeyPressed = false;
	private bool slipKeyPressed = false;
	private bool upKeyPressed = false;
	private bool downKeyPressed = false;
	/// <summary>
	/// Set by JumpButton and SlipButton, separate from the key flags so neither source clears the
	/// other.
	/// </summary>
	private bool jumpSoftKeyPressed = false;
	private bool slipSoftKeyPressed = false;

	public bool randomTaskStart = false;
    public GameObject Bonus
    {
        get;
        set;
    }
	public RM_GlobalData.GameModeEnum GameMode { get; private set; }

	/// <summary>
	/// Values saved when pausing and put back when resuming in onGamePause.
	/// </summary>
	private Vector3 pausedGravity;
	private Vector3 pausedVelocity;
	private STATE pausedState;
	private float pauseTimeScale;
	
	/// <summary>
	/// True until stateTipItem runs once; decides whether the first ending goes through the EndTip
	/// notice.
	/// </summary>
	bool first = true;

    public GameObject BlackBoard;
    public GameObject NoticeBar;


    /// <summary>
    /// Caches the camera, screen metrics and sibling components, then either starts the
    /// classic-mode transition or makes the state machine ready at once.
    /// </summary>
    private void Awake()
    {
        instance = this;
        GameMode = RM_GlobalData.GAMEMODE;
		cameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RM_CameraController>();

        Camera camera = cameraController.GetComponent<Camera>();
		// Pixel sizes come from the camera, point sizes from the orthographic view; with
		// orthographicSize 5 and aspect 1.5 the half width is 7.5 and the full size is 15 by 10
		// units.
		ScreenWidthInPixels = camera.pixelWidth;
		ScreenWidthInPixelsHalf = ScreenWidthInPixels * 0.5f;
		ScreenHeightInPixels = camera.pixelHeight;
		ScreenHeightInPixelsHalf = ScreenHeightInPixels * 0.5f;
		ScreenWidthInPointsHalf = camera.aspect * camera.orthographicSize;
		ScreenWidthInPoints = ScreenWidthInPointsHalf * 2;
		ScreenHeightInPointsHalf = camera.orthographicSize;
		ScreenHeightInPoints = ScreenHeightInPointsHalf * 2;
        Vector3 cameraPos = cameraController.gameObject.transform.position;
		// Moves the camera right by one full screen width in points before it is disabled;
		// stateStage activates it again once the stage is ready.
		cameraPos.x = ScreenWidthInPoints;
        cameraController.gameObject.transform.position = cameraPos;
        cameraController.gameObject.SetActive(false);

		stageManager = gameObject.transform.FindChild("Stage Manager").gameObject.GetComponent<RM_StageManager>();
        // From now on each stage speed change runs stageSpeedChanged, which tweens ForwardSpeed to
        // the new value.
        stageManager.OnStageSpeedChanged += stageSpeedChanged;

        feverController = gameObject.GetComponent<RM_FeverTimeController>();
        feverController.onFeverModeChanged += feverTimeModeChanged;

        respawnTrigger = cameraController.transform.FindChild("ReSpawnTrigger").gameObject.GetComponent<RM_ReSpawnTrigger>();

		gameManagerProperty = gameObject.GetComponent<RM_GameManager_Property>();
		gameManagerPlayer = gameObject.GetComponent<RM_GameManager_Player>();
        gameManagerUI = gameObject.GetComponent<RM_GameManager_UI>();
		
		// The revive counter is reset for each level, since SetRunnerDie and waitToRevive compare
		// and increment it.
		RM_Common.UserProperty.reviveTimes = 0;
        if (GameMode == RM_GlobalData.GameModeEnum.CLASSICMODE)
        {
            // In classic mode past the tutorial the transition object is shown and GuochangFinish
            // is expected to release the state machine; otherwise it is released immediately.
            if (RM_GlobalData.tutorialState > 1)
            {
                Guochang.SetActive(true);
            }
            else
            {
                GuochangFinish();
            }
        }
        else
        {
            State = STATE.PreRole;
            GuochangFinished = true;
            TweenAlpha.Begin(BlackBoard, 5f, 0f);
        }
    }

    /// <summary>
    /// Fades the black board out over 1.5 seconds and starts the state machine at PreRole.
    /// </summary>
    public void GuochangFinish()
    {
        TweenAlpha.Begin(BlackBoard, 1.5f, 0f);
		State = STATE.PreRole;
        GuochangFinished = true;
    }

    private void Start()
    {
        Physics.gravity = gravity;

		
        // A default ButtonState has fingerId 0, which IsJumpPressed would read as a held touch, so
        // both are set to -1 here.
        buttonJumpState.fingerId = -1; // we check fingerId == -1 later to see if we're using the keyboard or touch
        buttonSlipState.fingerId = -1;
        
		// Pixels per world unit, used by RoundToNearestPixel; a 640 pixel screen with
		// orthographicSize 5 gives 64.
		pixelToUnits = Screen.height / (cameraController.GetComponent<Camera>().orthographicSize * 2);

        Bonus = GameObject.Find("_Bonus");

        // In four-player battle mode the first two children of the button's parent are hidden and
        // this button is shown instead.
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4)
        {
            NameBattleBtn.transform.parent.GetChild(0).gameObject.SetActive(false);
            NameBattleBtn.transform.parent.GetChild(1).gameObject.SetActive(false);
            this.NameBattleBtn.SetActive(true);
        }
    }

    /// reads the keyboard and keeps track of the fingerId on the touches
    private void checkUserInput()
    {
        // Nothing is read here in four-player battle mode, so the key flags keep whatever the
        // button handlers last set.
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4)
        {
        }
        else
        {


            // Every touch seen this frame stamps its side with this time; a side whose stamp is
            // older after the loop has lost its finger.
            float time = Time.timeSinceLevelLoad;

            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.touches[i];
                // Only a touch that begins can claim a side, and only while that side is free, so
                // a second finger on the same half is ignored.
                if (touch.phase == TouchPhase.Began)
                {
                    // see if the touch is on the left half of the screen
                    if (touch.position.x >= ScreenWidthInPixelsHalf) // right half
                    {
                        if (buttonJumpState.fingerId == -1)
                        {
                            buttonJumpState.fingerId = touch.fingerId;
                            buttonJumpState.time = time;
                        }
                    }
                    else // left half
                    {
                        if (buttonSlipState.fingerId == -1)
                        {
                            buttonSlipState.fingerId = touch.fingerId;
                            buttonSlipState.time = time;
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) // generic touch (moved or stationary)
                {
                    // A held finger keeps its claim by refreshing the time; ended or cancelled
                    // touches do not refresh it.
                    if (buttonJumpState.fingerId == touch.fingerId)
                        buttonJumpState.time = time;
                    if (buttonSlipState.fingerId == touch.fingerId)
                        buttonSlipState.time = time;

                }
            }

            // if the last time is the same, then the finger has been raised
            if (buttonJumpState.time != time)
                buttonJumpState.fingerId = -1;
            if (buttonSlipState.time != time)
                buttonSlipState.fingerId = -1;

            // check the arrows

            jumpKeyPressed = Input.GetKey(KeyCode.UpArrow); // we use keys here so that we can overlap with touch	
            slipKeyPressed = Input.GetKey(KeyCode.DownArrow);
            jumpKeyPressed |= Input.GetKey(KeyCode.RightArrow); // we use keys here so that we can overlap with touch	
            slipKeyPressed |= Input.GetKey(KeyCode.LeftArrow);
        }
    }

 	// returns true if the key is pressed or touch active
	public virtual bool IsJumpPressed {
		get {
			return jumpKeyPressed || jumpSoftKeyPressed || buttonJumpState.fingerId != -1;
		}
	}
	
	public virtual bool IsSlipPressed {
		get {
			return slipKeyPressed || slipSoftKeyPressed || buttonSlipState.fingerId != -1;
		}
	}
	
	public virtual bool IsUpPressed {
		get {
			return upKeyPressed;
		}
	}
	
	// returns true if the key is pressed or touch active
	public virtual bool IsDownPressed {
		get {
			return downKeyPressed;
		}
	}

	public float pixelToUnits { get; set; }
    /// <summary>
    /// Snaps a world distance to whole screen pixels; with 64 pixels per unit, 1.01 units becomes
    /// 64.64, rounds to 65, and returns 1.015625.
    /// </summary>
    public float RoundToNearestPixel(float unityUnits)
	{
		float valueInPixels = unityUnits * pixelToUnits;
		valueInPixels = Mathf.Round(valueInPixels);
		float roundedUnityUnits = valueInPixels * (1/pixelToUnits);
		return roundedUnityUnits;
	}	

	/// <summary>
	/// Sets one of the four key flags from the name of the pressed object; names that match none of
	/// the cases change nothing.
	/// </summary>
	private void onPressLeftUpBtn(GameObject btn, bool pressed)
	{
		switch (btn.name)
		{
		case "LeftUp":
			upKeyPressed = pressed;
			break;
		case "LeftDown":
			slipKeyPressed = pressed;
			break;
		case "RightUp":
			downKeyPressed = pressed;
			break;
		case "RightDown":
			jumpKeyPressed = pressed;
			break;
		}
	}

	private void Update()
	{
        // deltaTime is cached once per frame before the state handlers run, so they all see the
        // same value.
        if (GuochangFinished)
        {
            deltaTime = Time.deltaTime;
			
			processState();
			
			// In battle modes the runner is lifted back to y 2 whenever it drops below 1.98,
			// keeping it on the ground line.
			if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2 || (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4))
            {
                // restrain runners jump out of ground
                if (runner.transform.position.y < 1.98f)
                {
                    runner.transform.position = new Vector3(runner.transform.position.x, 2f, runner.transform.position.z);
                }
            }			
        }
	}

    /// <summary>
    /// Ignores zero or negative speeds and repeats of the current speed; otherwise ForwardSpeed is
    /// tweened from its current value to the new one over 2 seconds through onUpdateStageSpeed.
    /// </summary>
    private void stageSpeedChanged()
    {
        float tempSpeed = stageManager.GetStageSpeed();
        if (tempSpeed > 0f && tempSpeed != ForwardSpeed)
        {
            if (GameMode == RM_GlobalData.GameModeEnum.CLASSICMODE)
            {
                // In classic mode the speeding tip and sound play only when the stage manager asks
                // for it and ForwardSpeed is already nonzero, so the first speed set at start does
                // not trigger them.
                if (this.stageManager.IsSpeedingTipsShow && this.ForwardSpeed != 0f)
                {
                    base.gameObject.GetComponent<RM_GameManager_UI>().showSpeedingTips();
					RM_SoundManager.PlaySound("ClipSceneAcc", false);
                }
            }
            iTween.ValueTo(gameObject, iTween.Hash(new object[]{"from",ForwardSpeed,"to",tempSpeed,"time",2f,"onupdate","onUpdateStageSpeed"}));
            
        }
    }

    private void onUpdateStageSpeed(float value)
    {
        ForwardSpeed = value;
    }

    /// <summary>
    /// Second half of entering fever: waits 0.5 seconds, shows FeverStart, waits another 0.5
    /// seconds, then switches to the fever scene and clears IsFeverTransition.
    /// </summary>
    private IEnumerator feverSceneTransition()
    {
        yield return new WaitForSeconds(0.5f);
        FeverStart.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        stageManager.SwitchToFeverScene();
        feverController.SetRunner(runner, stageManager.CurrentStageBlocksLength);
        feverController.IsFeverTransition = false;
    }
    /// <summary>
    /// Both directions free every pooled object and clear all input before switching scenes, so no
    /// held key or touch carries over into the new scene.
    /// </summary>
    private void feverTimeModeChanged(bool isFever)
    {

        RM_PoolManager.FreeAllObjects();

        ClearAllButtons();
        if (isFever)
        {
            runner.runnerPhysics.ClearGlideState();
            // Entering fever: the runner gets a rush, the banner is scaled in from 0.1 over 0.5
            // seconds, and the scene change finishes in feverSceneTransition.
            stageManager.SwitchToFeverScene0();
            runner.GetItemRush((float)RM_Config.littleRushes[0].rushOnFeverEnd, 10f, false, false);
			stageManager.feverRush = true;
			
			// Fever 开始 动画
			feverStartSprite.SetActive(true);
			iTween.ScaleFrom(feverStartSprite, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", 0.5f));
			Invoke("changeFeverSprite", 1.5f);
			
            // While this flag is set PauseScreenButton returns early, so the game cannot be paused
            // mid-switch.
            feverController.IsFeverTransition = true;
            StartCoroutine(feverSceneTransition());
            return;
        }
        // Leaving fever: back to the normal scene, the fever controller drops the runner, the
        // respawn trigger is activated and the runner gets the same rush as on entry.
        runner.runnerPhysics.ClearGlideState();
        stageManager.SwitchToNormalScene();
        feverController.SetRunner(null, 0f);
        respawnTrigger.Active();
        FeverOver.SetActive(true);
        runner.GetItemRush((float)RM_Config.littleRushes[0].rushOnFeverEnd, 10f, false, false);
    }
	
	/// <summary>
	/// Runs 1.5 seconds after the banner appears: shrinks it to 0.1 over 1 second and hides it
	/// after a further 0.5 seconds.
	/// </summary>
	private void changeFeverSprite()
	{
		iTween.ScaleTo(feverStartSprite, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", 1f));
		Invoke("hideFeverSprite", 0.5f);
	}
	
	private void hideFeverSprite()
	{
		feverStartSprite.SetActive(false);
		// Scale is set back to one so the next ScaleFrom starts from full size.
		feverStartSprite.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// Clears jump and slip from every source; the up and down flags are left as they are.
    /// </summary>
    public void ClearAllButtons()
    {
        jumpKeyPressed = jumpSoftKeyPressed = false;
        buttonJumpState.fingerId = -1;
        slipKeyPressed = slipSoftKeyPressed = false;
        buttonSlipState.fingerId = -1;
    }

    public void JumpButton(bool pressed)
    {
        jumpSoftKeyPressed = pressed;
    }

    public void UpButton(bool pressed)
    {
        upKeyPressed = pressed;
    }

    public void DownButton(bool pressed)
    {
        downKeyPressed = pressed;
    }

    public void SlipButton(bool pressed)
    {
        slipSoftKeyPressed = pressed;
    }

    public void PauseButton()
    {
        onGamePause();
    }

    /// <summary>
    /// The click sound plays even when the press is ignored because the stage is not ready or a
    /// fever transition is running.
    /// </summary>
    public void PauseScreenButton()
    {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		
        if (!stageManager.IsReady || feverController.IsFeverTransition)
        {
            return;
        }
        // Toggles the pause screen and the paused state together, so the screen stays in step with
        // IsPause.
        if (pauseScreen.activeInHierarchy)
        {
            pauseScreen.SetActive(false);
        }
        else
        {
            pauseScreen.SetActive(true);
        }
        onGamePause();
    }

	void OnApplicationPause(bool paused)
	{
        // Runs when the app comes back to the foreground, not when it leaves. The pause screen is
        // then opened, except during the tutorial, when releasePausedStateFromSDK is set or when
        // the game is already paused.
        if (!releasePausedStateFromSDK && RM_GlobalData.tutorialState > 1 && !paused && !IsPause)
        {
            PauseScreenButton();
        }
	}

	/// <summary>
	/// Builds the runner, its pet and the NPCs, places the runner (classic mode at 1,1 and other
	/// modes at 3,6), then moves on to PreStage in the same frame.
	/// </summary>
	protected virtual void statePreRole()
	{
		RM_GameManager_Player gameManagerPlayer = gameObject.GetComponent<RM_GameManager_Player>();
		
		gameManagerPlayer.SetupRoles();
		runner = gameManagerPlayer.runner;
		
		if ((int)instance.GameMode == (int)RM_GlobalData.GameModeEnum.CLASSICMODE)
		{
			runner.transform.position = new Vector3(1, 1f, 0f);
		}
		else
		{
			runner.transform.position = new Vector3(3, 6f, 0f);
		}		

		gameManagerPlayer.SetupRunnerPets();
		runnerPet = gameManagerPlayer.runnerPet;

		gameManagerPlayer.SetupNpcRoles();

		State = STATE.PreStage;
	}

	/// <summary>
	/// Each frame runs the handler for the current State; handlers that set State take effect on
	/// the next frame, so setup advances one step per frame.
	/// </summary>
	private void processState()
	{
		switch (State)
		{
		case STATE.PreRole:
			statePreRole();
			break;
		case STATE.PreStage:
			statePreStage();
			break;
		case STATE.Stage:
			stateStage();
			break;
		case STATE.Gaming:
			stateGaming();
			break;
		case STATE.RoleRelay:
			stateRoleRelay();
			break;
		case STATE.Settle:
			stateSettle();
			break;
		case STATE.OpenAutoItem:
			stateOpenAutoItem();
			break;
		case STATE.EndAutoItem:
			stateEndAutoItem();
			break;
		case STATE.EndTip:
			stateTipItem();
			break;
		case STATE.PreEndManualItem:
			statePreEndManualItem();
			break;
		case STATE.EndManualItem:
			stateEndManualItem();
			break;
		case STATE.PreEndRelay:
			statePreEndRelay();
			break;
		case STATE.EndRelay:
			stateEndRelay();
			break;
		case STATE.PreEndRevive:
			statePreEndRevive();
			break;
		case STATE.EndRevive:
			stateEndRevive();
			break;
		}
	}

	/// <summary>
	/// Hands the runner to the stage manager, builds the stages, shows the random task if one is
	/// set, and waits in Stage.
	/// </summary>
	private void statePreStage()
	{
		stageManager.SetupRunner(runner);
		stageManager.SetupStages();
		
		if(_RandomTask != null)
		{
			_RandomTask.SetActive(true);
		}
		
		State = STATE.Stage;
	}

	/// <summary>
	/// Waits each frame until the stage manager reports ready, then shows the runner, pet, camera
	/// and UI.
	/// </summary>
	private void stateStage()
	{
		if (stageManager.IsReady)
		{
			runner.SetActive(true);
            // The runner is lifted 2 units above its setup height when it appears.
            runner.transform.position = new Vector3(runner.transform.position.x, runner.transform.position.y + 2, 0);
			if (RM_GlobalData.tutorialState>1 && (int)instance.GameMode==(int)RM_GlobalData.GameModeEnum.CLASSICMODE)
			{
				instance.blackRunner.SetActive(true);
				// In classic mode past the tutorial a second runner is placed 1 unit ahead at y
				// 1.9 and destroyed after 2 seconds.
				instance.blackRunner.transform.position =  new Vector3(runner.transform.position.x + 1, 1.9f, 0f);
                Destroy(instance.blackRunner, 2);
			}			
			
			if (runnerPet != null)
			{
				runnerPet.transform.parent.gameObject.SetActive(true);
			}
			
			cameraController.gameObject.SetActive(true);
            gameManagerUI.enabled = true;
			
			// Used items are cleared here so the opening items below start a fresh list.
			RM_Common.ItemProperty.clearUsedItems();
			
			State = STATE.OpenAutoItem;
		}
	}

	private void stateGaming()
	{
		checkUserInput();

		runner.FrameUpdate();
	}

	private void stateSettle()
	{
		runner.FrameUpdate();
	}

	private void stateOpenAutoItem()
	{
        // Opening items apply only in classic mode outside isGQmodel; the auto shield check below
        // applies in every mode.
        if (instance.GameMode == RM_GlobalData.GameModeEnum.CLASSICMODE && !RM_GlobalData.isGQmodel)
		{
			List<RM_ItemProperty.Item> focusItemList = RM_ItemProperty.GetItemByType((byte)RM_ItemProperty.ItemType.MIDDLE_FOCUS);
			
            List<RM_ItemProperty.Item> rushItemList = RM_ItemProperty.GetItemByType((byte)RM_ItemProperty.ItemType.MIDDLE_RUSH);
			
			List<RM_ItemProperty.Item> manualItemList = RM_ItemProperty.GetItemByType((byte)RM_ItemProperty.ItemType.MANUAL);

            // Focus items come first; rush items are applied with them, and the manual dialog is
            // opened only when there is no rush item.
            if (focusItemList.Count > 0)
            {
                foreach (var tempItem in focusItemList)
                {
                    onItemUse(tempItem.itemId);
                }

                // the middle rush should have higher degree than the middle toys
                if (rushItemList.Count > 0)
                {
                    foreach (var tempItem in rushItemList)
                    {
                        onItemUse(tempItem.itemId);
                    }
                }
                else if (manualItemList.Count > 0)
                {
                    openingItemDialog.GetComponent<RM_OpeningItem>().SetItem(manualItemList[0].itemId, onItemUse);
                    openingItemDialog.SetActive(true);
                }
            }
            // Rush items without focus items are applied here; with no rush item at all, the
            // opening rush from GameProperty (time first, then distance) or the manual item dialog
            // is tried in turn.
            if (rushItemList.Count > 0)
            {
                // rush items were already used together with the focus items above
                if (focusItemList.Count == 0)
                {
                    foreach (var tempItem in rushItemList)
                    {
                        onItemUse(tempItem.itemId);
                    }
                }
            }
            else if (RM_Common.GameProperty.openRushTime > 0 || RM_Common.GameProperty.openRushDistance > 0)
            {
                processRushItem(RM_Common.GameProperty.openRushTime, RM_Common.GameProperty.openRushDistance);
            }
            else if (manualItemList.Count > 0)
            {
                openingItemDialog.GetComponent<RM_OpeningItem>().SetItem(manualItemList[0].itemId, onItemUse);
                openingItemDialog.SetActive(true);
            }
		}
		
		// The auto shield is granted with 30 and marked on the runner; waitToRevive and Relay
		// grant it again after a runner change.
		if (RM_Common.GameProperty.autoShield == 1)
		{
			RM_GameManager.instance.runner.GetItemShield(30);
			runner.autoSheild = true;
		}
		
		State = STATE.Gaming;
	}

	/// <summary>
	/// Ending auto items are applied once per run, guarded by IsEndAutoItemUsed: physics is
	/// re-enabled at the runner's current position and play returns straight to Gaming.
	/// </summary>
	private void stateEndAutoItem()
	{
		List<RM_ItemProperty.Item> endingAutoItemList = RM_ItemProperty.GetItemByType((byte)RM_ItemProperty.ItemType.AUTO);
		
		if (endingAutoItemList.Count > 0 && !RM_Common.UserProperty.IsEndAutoItemUsed && !RM_GlobalData.isGQmodel)
		{
			runner.SetPhysics(true);
			Vector3 tempPosition =  runner.transform.position;
			runner.ResetPosition(tempPosition);
			
			foreach(var tempItem in endingAutoItemList)
            {
                onItemUse(tempItem.itemId);
            }
			
			RM_Common.UserProperty.IsEndAutoItemUsed = true;

            State = STATE.Gaming;
		}
		else
		{
			State = STATE.PreEndManualItem;
		}
	}

	/// <summary>
	/// Runs once per manager because first is cleared on both paths; while Waitseconds is counting,
	/// later frames return here early with State still EndTip.
	/// </summary>
	private void stateTipItem()
	{
		if (first == false)
		{
			return;
		}

		// When the runner is in its normal state a notice bar is shown for 2 seconds before the
		// ending dialog; otherwise the dialog opens at once.
		if (instance.runner.IsNormal)
		{
			first = false;
			NoticeBar.SetActive(true);
			StartCoroutine(Waitseconds());
		}
		else
		{
			first = false;
			
			if (!RM_GlobalData.isGQmodel)
			{
				endingItemDialog.SetActive(true);
			}
			State = STATE.EndManualItem;
		}
	}

	private void statePreEndManualItem()
	{
		// The relay role is offered only when a relay item is held and no relay has happened yet;
		// otherwise 0 is passed in place of a role.
		byte nextRoleId = RM_Common.UserProperty.nextRole;
		RM_ItemProperty.Item tempItem = RM_ItemProperty.GetItem((byte)RM_ItemProperty.AutoItemId.AUTO_RELAYRUNNER);
		if (tempItem == null || tempItem.itemCount == 0 || RM_Common.UserProperty.relayTimes != 0)
		{
			nextRoleId = 0;
		}

		bool itemUsed = RM_Common.UserProperty.IsEndAutoItemUsed || RM_Common.UserProperty.IsEndManualItemUsed;

        List<RM_ItemProperty.Item> endingManualItemList = RM_ItemProperty.GetItemByType((byte)RM_ItemProperty.ItemType.END_TOYS);
        byte manualItem1Id = 0, manualItem2Id = 0;
        // Up to two END_TOYS items are offered, and none once an ending auto or manual item has
        // been used this run; unused slots get id 0.
        if (endingManualItemList.Count > 0 && !itemUsed)
        {
            manualItem1Id = endingManualItemList[0].itemId;
        }
        if (endingManualItemList.Count > 1 && !itemUsed)
        {
            manualItem2Id = endingManualItemList[1].itemId;
        }
		
		RM_EndingItem endingItemScript = endingItemDialog.GetComponent<RM_EndingItem>();
		
		endingItemScript.SetRole(nextRoleId, new RM_Relay.OnClickDelegate(onRoleRelay));
		endingItemScript.SetItem1(manualItem1Id, new RM_Relay.OnClickDelegate(onPreItemUse));
		endingItemScript.SetItem2(manualItem2Id, new RM_Relay.OnClickDelegate(onPreItemUse));

		// The first ending goes through EndTip; later ones open the dialog directly.
		if (first)
		{
			State = STATE.EndTip;
		}
		else
		{
			// In isGQmodel the dialog is not shown, so stateEndManualItem finds it inactive and
			// moves to PreEndRevive on the next frame.
			if (!RM_GlobalData.isGQmodel)
			{
				endingItemDialog.SetActive(true);
			}
			State = STATE.EndManualItem;
		}
	}

	IEnumerator Waitseconds()
	{
		yield return new WaitForSeconds(2.0f);
		NoticeBar.SetActive(false);
		if (!RM_GlobalData.isGQmodel)
		{
			endingItemDialog.SetActive(true);
		}
		State = STATE.EndManualItem;
	}

	/// <summary>
	/// Waits while the ending dialog is open; a choice that calls onPreItemUse or Relay sets State
	/// before this check can advance it.
	/// </summary>
	private void stateEndManualItem()
	{
		if (endingItemDialog.activeInHierarchy == false)
		{
			State = STATE.PreEndRevive;
		}
	}

	/// <summary>
	/// Dialog callback for an ending item: re-enables physics at the current position, applies the
	/// item, marks ending items as used and resumes play.
	/// </summary>
	private void onPreItemUse(byte id)
	{	
		runner.SetPhysics(true);
        Vector3 tempPosition =  runner.transform.position;
		runner.ResetPosition(tempPosition);
		onItemUse(id);
		RM_Common.UserProperty.IsEndManualItemUsed = true;
		
		State = STATE.Gaming;
	}

	/// <summary>
	/// Unlike statePreEndManualItem, this checks only that a relay item is held, not relayTimes,
	/// and sets only the role slot.
	/// </summary>
	private void statePreEndRelay()
	{
		byte nextRoleId = RM_Common.UserProperty.nextRole;
		RM_ItemProperty.Item tempItem = RM_ItemProperty.GetItem((byte)RM_ItemProperty.AutoItemId.AUTO_RELAYRUNNER);
		if (tempItem == null || tempItem.itemCount == 0)
		{
			nextRoleId = 0;
		}
		
		RM_EndingItem endingItemScript = endingItemDialog.GetComponent<RM_EndingItem>();
		
		endingItemScript.SetRole(nextRoleId, new RM_Relay.OnClickDelegate(onRoleRelay));
		if (!RM_GlobalData.isGQmodel)
		{
			endingItemDialog.SetActive(true);
		}
		State = STATE.EndRelay;
	}

	private void stateEndRelay()
	{
		if (endingItemDialog.activeInHierarchy == false)
		{
			State = STATE.PreEndRevive;
		}
	}

	/// <summary>
	/// The role id from the dialog is not used; Relay always switches to the player component's
	/// nextRunner.
	/// </summary>
	private void onRoleRelay(byte roleId)
	{
		Relay();
	}

	private void statePreEndRevive()
	{
		resurrectionDialog.SetActive(true);
		
		State = STATE.EndRevive;
	}

	/// <summary>
	/// Waits for the revive dialog to close; if Revive has set Gaming by then this handler is no
	/// longer reached.
	/// </summary>
	private void stateEndRevive()
	{
		if (resurrectionDialog.activeInHierarchy == false)
		{
			State = STATE.Settle;
		}
	}

	/// <summary>
	/// Each call flips IsPause, so calls must come in pairs; a pause starts and a resume ends with
	/// the states saved between them.
	/// </summary>
	private void onGamePause()
	{
		IsPause = !IsPause;
		if (IsPause)
		{
			ForwardSpeed = 0;
			
			pausedGravity = Physics.gravity;
			Physics.gravity = Vector3.zero;
			
			// Velocity is saved every time, but only zeroed on a non-kinematic body.
			pausedVelocity = runner.GetComponent<Rigidbody>().velocity;
			if (runner.GetComponent<Rigidbody>().isKinematic == false)
			{
				runner.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}

			runner.runnerAnimation.Stop();
			
            iTween.Pause();

			pausedState = State;
			State = STATE.Paused;

			RM_GameManager_Player gameManagerPlayer = gameObject.GetComponent<RM_GameManager_Player>();
			RM_NpcRunner tempNpcRunner = gameManagerPlayer.npcRunner;
			if (tempNpcRunner != null)
			{
				tempNpcRunner.IsPause = true;
			}

			// Time is set to normal speed while paused, so coroutines and Invoke calls still run;
			// the previous scale is kept for resuming.
			pauseTimeScale = Time.timeScale;
			Time.timeScale = 1f;
		}
		else
		{
			// Speed, velocity, the animation and the time scale are only restored when the pause
			// started during Gaming. Other states get gravity, tweens, the NPC and their state back.
			if (pausedState == STATE.Gaming)
			{
				ForwardSpeed = stageManager.GetStageSpeed();
				
				if (runner.GetComponent<Rigidbody>().isKinematic == false)
				{
					runner.GetComponent<Rigidbody>().velocity = pausedVelocity;
				}

				runner.runnerAnimation.Play();

				Time.timeScale = pauseTimeScale;
			}

			Physics.gravity = pausedGravity;
            iTween.Resume();

			RM_GameManager_Player gameManagerPlayer = gameObject.GetComponent<RM_GameManager_Player>();
			RM_NpcRunner tempNpcRunner = gameManagerPlayer.npcRunner;
			if (tempNpcRunner != null)
			{
				tempNpcRunner.IsPause = false;
			}
			
			State = pausedState;
		}
	}

	/// <summary>
	/// Car mode revives from the car instead of dying; otherwise speed stops and the next state
	/// depends on the revive and relay counts.
	/// </summary>
	public void SetRunnerDie(RM_Runner dieRunner)
	{
		if (dieRunner.isInCarMode)
		{
			dieRunner.ReviveFromCar();
		}
		else
		{
			ForwardSpeed = 0;

			dieRunner.ClearItemEffects();
			
			// Example: with no revives and no relays, ending auto items are tried first; if
			// getRelifeNum returns 2, reviveTimes 1 still leads to ending items while 2 ends the
			// game in Settle.
			if (RM_Common.UserProperty.reviveTimes == 0 && RM_Common.UserProperty.relayTimes == 0)
			{
				State = STATE.EndAutoItem;
			}
			else if (RM_Common.UserProperty.reviveTimes == 0)
			{
				State = STATE.PreEndManualItem;
			}
			else if (RM_VIPAddition.getRelifeNum() > (int)RM_Common.UserProperty.reviveTimes)
			{
				State = STATE.PreEndManualItem;
			}
			else
			{
				gameEndDialog.SetActive(true);
				State = STATE.Settle;
			}
		}
	}

	/// <summary>
	/// Called when the death is finished; the relay offer follows in PreEndRelay.
	/// </summary>
	public void SetRunnerDieFinished(RM_Runner dieRunner)
	{
		State = STATE.PreEndRelay;
	}

	public void Revive()
	{
		StartCoroutine(waitToRevive());
	}
	
	/// <summary>
	/// Waits in 0.1 second steps while paused, since resuming would put back the saved state over
	/// the Gaming set below.
	/// </summary>
	private IEnumerator waitToRevive()
	{
		while (State == STATE.Paused)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		RM_GameManager_Player gameManager_Player = gameObject.GetComponent<RM_GameManager_Player>();
		// If the relay runner is the one reviving, the main role is brought back at the same
		// position with its pet, or the visible pet is hidden.
		if (runner == gameManager_Player.nextRunner)
		{
			Vector3 runnerPos = runner.transform.position;
			
			runner.SetActive(false);

			RM_Common.GameProperty.SwitchToMainRole();
			runner = gameManager_Player.runner;

			runnerPet = gameManager_Player.runnerPet;
			if (runnerPet != null)
			{
				runnerPet.showPet();
			}
			else if (GameObject.FindGameObjectWithTag("Pet") != null)
			{
				GameObject.FindGameObjectWithTag("Pet").transform.parent.gameObject.SetActive(false);
			}
			
			runner.SetActive(true);
			runner.ResetPosition(runnerPos);
		}
		
		// Both the runner's own revive count and the level-wide count used by SetRunnerDie go up
		// by one.
		runner.runnerProperty.reviveTimes += 1;
		runner.runnerPhysics.resetGravity();
		runner.Revive(false);
		
		RM_Common.UserProperty.reviveTimes += 1;

        stageManager.SetupRunner(runner);

        runner.GetItemRush((float)RM_Config.littleRushes[0].rushOnRevive, 10f, false, false);
		ForwardSpeed = stageManager.GetStageSpeed();

		State = STATE.Gaming;

		if (RM_Common.GameProperty.autoShield == 1)
		{
			RM_GameManager.instance.runner.GetItemShield(30);
		}
	}

	/// <summary>
	/// Uses one relay item, counts the relay, and swaps in the next runner at the camera's follow
	/// position; with no next runner it returns and State is left unchanged.
	/// </summary>
	public void Relay()
	{
		RM_Common.ItemProperty.addUsedItem((byte)RM_ItemProperty.AutoItemId.AUTO_RELAYRUNNER);
		RM_ItemProperty.GetItem((byte)RM_ItemProperty.AutoItemId.AUTO_RELAYRUNNER).itemCount -= 1;

		RM_Common.UserProperty.relayTimes += 1;

		Vector3 runnerPos = runner.transform.position;
        runnerPos.x = cameraController.transform.position.x - cameraController.followOffsetX;

		runner.SetActive(false);

		RM_GameManager_Player gameManager_Player = gameObject.GetComponent<RM_GameManager_Player>();
		RM_Runner nextRunner = gameManager_Player.nextRunner;
		if (nextRunner == null)
		{
			return;
		}
		
		RM_Common.GameProperty.SwitchToNextRole();
		runner = nextRunner;
		
		runnerPet = gameManager_Player.nextRunnerPet;
		if (runnerPet != null)
		{
			runnerPet.showPet();
		}
		else if (GameObject.FindGameObjectWithTag("Pet") != null)
		{
			GameObject.FindGameObjectWithTag("Pet").transform.parent.gameObject.SetActive(false);
		}
		
		runner.runnerPhysics.resetGravity();
		runner.SetActive(true);
		runner.ResetPosition(runnerPos);

        stageManager.SetupRunner(runner);
		
		// The object named Runner, when present, gets the new runner's cloth id.
		if (GameObject.Find("Runner") != null)
		{
			GameObject.Find("Runner").GetComponent<RM_Runner_Animation>().changeCloth(runner.clothId);
		}
		
		State = STATE.RoleRelay;
		
		if (RM_Common.GameProperty.autoShield == 1)
		{
			RM_GameManager.instance.runner.GetItemShield(30);
		}
	}

	/// <summary>
	/// Runs for one frame after a relay: gives the new runner the relay rush, restores speed and
	/// resumes Gaming.
	/// </summary>
	private void stateRoleRelay()
	{
        runner.GetItemRush((float)RM_Config.littleRushes[0].rushOnRelay, 10f, false, false);
		ForwardSpeed = stageManager.GetStageSpeed();
		State = STATE.Gaming;
	}

	/// <summary>
	/// Keeps the current speed when the stage reports zero or less.
	/// </summary>
	public void ResetForwardSpeed()
	{
		float tempSpeed = stageManager.GetStageSpeed();
		if (tempSpeed > 0)
		{
			ForwardSpeed = tempSpeed;
		}
	}

	public static void AddFeverScore(uint score)
	{
		instance.feverController.AddCoinScore(score);
	}

	/// <summary>
	/// Draws against flyCoinAppearRate; a rate of 0.3 spawns a launcher on roughly three draws in
	/// ten, and nothing happens if the pool has no launcher.
	/// </summary>
	public static void GenerateBonusItem(Vector3 position)
	{
		float rand = UnityEngine.Random.Range(0f, 1f);
		if (rand <= RM_Common.GameProperty.flyCoinAppearRate)
		{
			GameObject launcherObj = RM_PoolManager.GetObject("ItemLauncher");
			if (launcherObj == null)
			{
				return;
			}
			launcherObj.SetActive(true);
			launcherObj.transform.position = position;

			// The last loot's weight is used as the total; Random.Range with int bounds excludes
			// the upper one, so the draw is from 1 to total minus 1.
			int sumWeight = RM_Config.loots[RM_Config.loots.Length - 1].weight;
			int randomWeight = UnityEngine.Random.Range(1, sumWeight);

			launcherObj.GetComponent<RM_Launcher>().Launch(getBonusItem(randomWeight), false);
		}
	}

	/// <summary>
	/// Returns the first loot whose weight is strictly above the draw; with weights 10, 30, 60, a
	/// draw of 5 gives the first, 10 gives the second and 45 the third.
	/// </summary>
	private static string getBonusItem(int weight)
	{
		foreach (var tempLoot in RM_Config.loots)
		{
			if (tempLoot.weight > weight)
			{
				return tempLoot.prefabName;
			}
		}
		return RM_Config.loots[0].prefabName;
	}


	/// <summary>
	/// Applies an item's effect and records it as used; ids with no case are recorded without any
	/// effect.
	/// </summary>
	private void onItemUse(byte itemId)
	{
		switch (itemId)
		{
		case (byte)RM_ItemProperty.AutoItemId.AUTO_SHIELD:
			runner.GetItemShield(0);
			runner.autoSheild = true;
			break;
		case (byte)RM_ItemProperty.AutoItemId.AUTO_LITTLE_RUSH:
		case (byte)RM_ItemProperty.AutoItemId.AUTO_MIDDLE_RUSH:
		case (byte)RM_ItemProperty.AutoItemId.AUTO_GOOD_RUSH:
		case (byte)RM_ItemProperty.AutoItemId.AUTO_SUPER_RUSH:
			processRushItem(itemId);
			break;
		case (byte)RM_ItemProperty.AutoItemId.MANUAL_CANDY:
			RM_Common.GameProperty.energyPlus = RM_Config.energyPlusPotions[0].energyPlusPotion;
			runner.runnerProperty.health = (float)runner.MaxHealth;
			break;
		default:
			break;
		}

		RM_Common.ItemProperty.addUsedItem(itemId);
	}

	/// <summary>
	/// The end and opening flags passed to the rush come from the current state, so the same item
	/// acts differently at the start and at the end.
	/// </summary>
	private void processRushItem(byte itemId)
	{
		bool isEndItem = (State == STATE.EndAutoItem || State == STATE.EndManualItem);
        bool isOpenItem = (State == STATE.OpenAutoItem || State == STATE.Gaming);
		
		// The loop does not stop at a match, so each config entry with this id grants its own
		// rush.
		foreach (var tempItem in RM_Config.rushItems)
		{
			if (tempItem.itemId == itemId)
			{
                float rushTime = 0;
                float boostRatio = 0;
				if (tempItem.paramType == 1)
				{
					float tempSpeed = stageManager.GetStageSpeed();
                    boostRatio = tempItem.boostRatio;

                    // paramType 1 is a distance turned into time; with paramValue 100, speed 10
                    // and boost 2, the middle rush lasts 100 * 1.38 / 20 = 6.9 seconds and the
                    // others 7.85.
                    rushTime = (itemId == (byte)RM_ItemProperty.AutoItemId.AUTO_MIDDLE_RUSH) ?
                            tempItem.paramValue * 1.38f / (tempSpeed * boostRatio) : 
                            tempItem.paramValue * 1.57f / (tempSpeed * boostRatio);
				}
				else if (tempItem.paramType == 2)
				{

                    rushTime = tempItem.paramValue;
					boostRatio = tempItem.boostRatio;
				}
				
                if (rushTime > 0)
                {
                    runner.GetItemRush(rushTime, boostRatio, isEndItem, isOpenItem);
                }
			}
		}
	}
	
	/// <summary>
	/// Opening rush from game properties, using the boost of the first rush config entry; a nonzero
	/// time wins and the distance is then ignored.
	/// </summary>
	private void processRushItem(ushort rushTime, ushort rushDistance)
	{
		float boostRatio = RM_Config.rushItems[0].boostRatio;
		
		if (rushTime > 0)
		{
			runner.GetItemRush(rushTime, boostRatio, false, true);
			return;
		}
		
		if (rushDistance > 0)
		{
			float tempSpeed = stageManager.GetStageSpeed();
            // Example: distance 50 at speed 10 with boost 2 gives 50 * 1.38 / 20 = 3.45 seconds of
            // rush.
            float tempTime = rushDistance * 1.38f / (tempSpeed * boostRatio);
            runner.GetItemRush(tempTime, boostRatio, false, true);
		}
	}

	/// <summary>
	/// Per-side touch record: the claiming finger's id, or -1, and the last time it was seen.
	/// </summary>
	struct ButtonState
	{
		public int fingerId;
		public float time;
	}
}
