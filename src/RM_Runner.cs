/*
 * Controls one runner in a side-scrolling run: it turns button input into movement states, runs a
 * second attack state machine while the runner drives a car, and applies item power-ups, health
 * drain and queued damage. SetActive must activate the object first, because it wires the game
 * manager and builds the item objects on first use. After that, an outside caller drives
 * FrameUpdate each frame, in this order: input, state, car state, then items. Health lives in
 * RM_Runner_Property, and MaxHealth and the drain rate switch sources on carId. Death is a
 * two-step handshake: processDamageEvent raises DieTimes, and processState then plays the death
 * and reports it to the game manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RM_Runner : MonoBehaviour
{
    #region enum_define

    /// <summary>
    /// Car attack cycle, advanced by processCarState: Normal goes to PreAttack while slip is held,
    /// PreAttack charges once and goes to Attack, and Attack returns to Normal when slip is
    /// released.
    /// </summary>
    public enum CARSTATE
    {
        Normal,
        PreAttack,
        Attack
    }

    /// <summary>
    /// Each Prepare value is a one-frame entry step: processState turns it into its steady state
    /// and restarts the animation. PreareRun becomes Run, PrepareFly becomes Fly, and so on.
    /// </summary>
    public enum STATE
    {
        PreareRun,
        Run,
        PrepareJump,
        Jump,
        PrepareJump2,
        Jump2,
        PrepareFall,
        Fall,
        PrepareSlip,
        Slip,
        PrepareDie,
        Die,
        PrepareGlide,
        Glide,
        PrepareFly,
        Fly,
        Attack
    };

    #endregion

    public RM_Config.Car mCar;
    #region lost_health_per_second

    [HideInInspector]
    public bool autoSheild = false;
    /// <summary>
    /// On-foot drain rate and recovery time; while carId is non-zero, the getters below ignore
    /// these fields and read mCar instead.
    /// </summary>
    private float _lostHealthPerSec = .0f;
    private float _hurtRecoveryTime=0f;
    /// <summary>
    /// Per-second health cost. In car mode it uses oilConsume_Attack only when the manager's slip
    /// is held and carIsAttacking is set; otherwise it uses oilConsume_Normal. The setter always
    /// writes the on-foot field, so it has no effect while in a car.
    /// </summary>
    public float lostHealthPerSec
    {
        get
        {
            return (carId != 0) ? (float)(gameManager.IsSlipPressed && carIsAttacking ? mCar.oilConsume_Attack : mCar.oilConsume_Normal) : _lostHealthPerSec;
        }
        set
        {
            _lostHealthPerSec = value;
        }
    }
    public float hurtRecoveryTime
    {
        get
        {
            return (carId != 0) ? (float)mCar.protectTime : _hurtRecoveryTime;
        }
        set
        {
            _hurtRecoveryTime = value;
        }
    }
    #endregion

    #region general_property
    public int clothId { get; set; }
    public byte level { get; set; }
    public byte roleID { get; set; }
    [HideInInspector]
    public byte mCarId;
    public byte carId { get; set; }
    public byte carLevel { get; set; }
    [HideInInspector]
	public bool carIsAttacking = false;
    /// <summary>
    /// With a car this is the oil of the car's level config; on foot it is the role's health for
    /// its level plus energyPlus. Revive sets carId before reading this, so a revived driver gets
    /// car oil, while carDie zeroes carId first so the runner comes back with foot health.
    /// </summary>
    public uint MaxHealth
    {
        get { return (carId != 0) ? (uint)RM_CarProperty.getConfigCarLevelUp(carId, carLevel).oil : RM_RoleProperty.health(roleID, level) + RM_Common.GameProperty.energyPlus; }
    }
    public bool isInCarMode { get { return carId != (byte)0; } }
    public bool IsOnGround { get; set; }
    public bool IsUnderCeiling { get; set; }
    public bool IsTopBlocked { get; set; }
    public bool IsBottomBlocked { get; set; }
    public bool IsCarDie { get; set; }
    /// <summary>
    /// Counts both death states, so a runner counts as dead from the Die() call until Revive
    /// changes the state.
    /// </summary>
    public bool IsDie { get { return State == STATE.Die || State == STATE.PrepareDie; } }
    /// <summary>
    /// Zero while alive. processDamageEvent sets it to 1 when health runs out, dieFollow raises it
    /// again, and Revive sets it back to 0. Any non-zero value also stops the health drain.
    /// </summary>
    public byte DieTimes { get; set; }
    public STATE State { get; set; }
    public CARSTATE CarState { get; set; }
    #endregion

    #region item_variable
    private ItemEffect bigEffect;
    private ItemEffect cloudEffect;
    private ItemEffect goldCvtEffect;
    private ItemEffect lifeEffect;
    private ItemEffect magnetEffect;
    private ItemEffectBattleZoneProhibit rushEffect;
    /// <summary>
    /// Rush parameters kept between GetItemRush and the frames of RushModeUpdate that finish the
    /// rise and call enterRushMode.
    /// </summary>
    private float effectTime;
    private float boostRatio;
    /// <summary>
    /// Seconds left in the rise to rush height, together with the vertical speed (deltaY) that
    /// covers it.
    /// </summary>
    private float transientTime;
    private float deltaY;
    private ItemEffect shieldEffect;
    #endregion

    #region component_reference
    public RM_GameManager gameManager { get; private set; }
    public RM_Runner_Animation runnerAnimation { get; private set; }
    public RM_Runner_Physics runnerPhysics { get; private set; }
    public RM_Runner_Property runnerProperty { get; private set; }
    #endregion

    #region item_reference
    private RM_Catalyst itemCollector;
    private RM_Catalyst coinConverter;
    private RM_ScreenCleaner screenCleaner;
    private RM_RoadBuilder roadBuilder;
    private GameObject npcDestroyerBig;
    private GameObject npcDestroyerRush;
    #endregion

    #region behavior
    /// <summary>
    /// Looks up the sibling components and starts in Fall, so the first frames treat the runner as
    /// airborne until something else sets the state.
    /// </summary>
    void Awake()
    {
        runnerAnimation = gameObject.GetComponent<RM_Runner_Animation>();
        runnerPhysics = gameObject.GetComponent<RM_Runner_Physics>();
        runnerProperty = gameObject.GetComponent<RM_Runner_Property>();
        State = STATE.Fall;
        if (RM_GlobalData.isGQmodel)
            GQcontroller.instance.CheakGQstate(runnerProperty);
    }

    /// <summary>
    /// The first activation, while gameManager is still null, binds the manager and starts the
    /// item, animation and physics parts once; later calls only toggle the object. The object is
    /// activated before the coroutine in DelayBeginDrainHealth starts, because Unity cannot start
    /// coroutines on an inactive object. In car mode the bone mesh is made clear and Root is hidden
    /// so that only the car shows.
    /// </summary>
    public void SetActive(bool active)
    {
        if (active && gameManager == null)
        {
            gameManager = RM_GameManager.instance;
            runnerProperty.SetGameManager(gameManager); ;

            Item_Start();
            runnerAnimation.Animation_Start();
            runnerPhysics.Physics_Start();
        }
        gameObject.SetActive(active);

        if (active)
        {
            AddAllDelegate();
            // Gives a 1.5 second grace period: isFinishedHeal stays false until it ends, so no
            // drain happens.
            DelayBeginDrainHealth(1.5f);
            if (isInCarMode)
            {
                IsCarDie = false;
                changeActButton(false);
                gameObject.GetComponent<SmoothMoves.BoneAnimation>().mMeshColor = Color.clear;
                transform.Find("Root").gameObject.SetActive(false);
            }
        }
        else
        {
            RemoveAllDelegate();
        }
    }

    /// <summary>
    /// Does nothing while the game is not running or the object is inactive. Input is read first so
    /// the state steps act on this frame's presses, and the item pass runs last so damage and drain
    /// see the state that results.
    /// </summary>
    public void FrameUpdate()
    {
        if (gameManager.IsGaming && gameObject.activeInHierarchy)
        {
            float deltaTime = gameManager.deltaTime;

            processUserInput();
            processState();
            if (isInCarMode)
			{
                processCarState();
			}
			Item_FrameUpdate(deltaTime);
        }
    }

    #endregion

    #region input
    public bool IsSlipPressed { get; set; }
    public bool IsJumpPressed { get; set; }
    public bool IsUpPressed { get; set; }
    public bool IsDownPressed { get; set; }
    public bool IsLastJumpPressed { get; set; }

    /// <summary>
    /// Copies the manager's buttons, reading up and down only in BATTLEMODEx4. The nameplate battle
    /// manager, when present, may consume a press: if its handler returns true, the runner does not
    /// see that press this frame.
    /// </summary>
    private void processUserInput()
    {
        IsSlipPressed = gameManager.IsSlipPressed;
        IsJumpPressed = gameManager.IsJumpPressed;
        if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4)
        {
            IsUpPressed = gameManager.IsUpPressed;
            IsDownPressed = gameManager.IsDownPressed;
        }
        var stageManager = gameManager.stageManager;
        var nbm = stageManager.nameplateBattleManager;
        if (nbm != null)
        {
            if (nbm.ProcessSlipButton(IsSlipPressed)) IsSlipPressed = false;
            if (nbm.ProcessJumpButton(IsJumpPressed)) IsJumpPressed = false;
            if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4)
            {
                if (nbm.ProcessUpButton(IsUpPressed)) IsUpPressed = false;
                if (nbm.ProcessDownButton(IsDownPressed)) IsDownPressed = false;
            }
        }
    }
    /// <summary>
    /// In PreAttack the whole per-second rate is taken from health once, not scaled by time.
    /// carIsAttacking is set before the charge, so lostHealthPerSec already gives the attack rate
    /// if the manager's slip is held. No charge is taken during rush, big, fever or a battle zone.
    /// </summary>
    private void processCarState()
    {
        switch (CarState)
        {
            case CARSTATE.Normal: if (IsSlipPressed) CarState = CARSTATE.PreAttack; break;
            case CARSTATE.PreAttack:
                {
                    carIsAttacking = true;
                    if (!IsRushActive && !IsBigActive && !gameManager.feverController.IsFeverMode && !RM_NameplateBattleManager.instance.IsInBattleZone)
                        runnerProperty.health -= (lostHealthPerSec);
                    CarState = CARSTATE.Attack;
                    runnerAnimation.PlayAttackCar();
                    break;
                }
            case CARSTATE.Attack: if (!IsSlipPressed) { CarState = CARSTATE.Normal; carIsAttacking = false; runnerAnimation.ClearTracks(); } break;
        }
    }
    /// <summary>
    /// An active rush forces PrepareFly every frame until the state is Fly, which overrides any
    /// other state. Death flagged by DieTimes is only picked up from Run, Slip or Glide; a runner
    /// in Jump or Fall waits until it lands in one of those. PrepareDie always dies at once.
    /// </summary>
    private void processState()
    {
        if (IsRushActive && State != STATE.Fly)
            State = STATE.PrepareFly;

        switch (State)
        {
            case STATE.PreareRun: State = RM_Runner.STATE.Run; runnerAnimation.Play(); runnerAnimation.PlayEffectSlip(false); break;
            case STATE.Run:
                {
                    if (DieTimes > 0)
                    {
                        dieFollow();
                        gameManager.SetRunnerDie(this);
                    }
                }
                break;
            case STATE.PrepareSlip: State = RM_Runner.STATE.Slip; runnerAnimation.Play(); runnerAnimation.PlayEffectSlip(true); break;
            case STATE.Slip:
                {
                    if (DieTimes > 0)
                    {
                        dieFollow();
                        gameManager.SetRunnerDie(this);
                    }
                }
                break;
            case STATE.PrepareJump:
                {
                    State = RM_Runner.STATE.Jump;
                    runnerAnimation.Play();

                    // The effect is taken from the pool by name; if the pool has none, the jump
                    // still happens, just without the effect or the slip-effect stop.
                    GameObject effect = RM_PoolManager.GetObject("EffectFirstJump");
                    if (effect)
                    {
                        runnerAnimation.PlayEffectSlip(false);
                        effect.transform.position = transform.position;
                        effect.SetActive(true);
                    }
                    break;
                }
            case STATE.PrepareJump2:
                {
                    State = RM_Runner.STATE.Jump2;
                    runnerAnimation.Play();

                    GameObject effect = RM_PoolManager.GetObject("EffectSecondJump");
                    if (effect)
                    {
                        Vector3 _position = transform.position;
                        // Places the second-jump effect a quarter unit behind the runner.
                        _position.x -= 0.25f;
                        effect.transform.position = _position;
                        effect.SetActive(true);
                    }
                    break;
                }
            case STATE.PrepareFall:
                {
                    State = RM_Runner.STATE.Fall;
                    runnerAnimation.Play();
                    // The falling effect plays only when more than one jump has been used.
                    if (runnerPhysics.JumpTimes > 1)
                    {
                        runnerAnimation.PlayEffectFalling();
                    }
                    break;
                }
            case STATE.PrepareGlide:
                {
                    State = RM_Runner.STATE.Glide;
                    runnerAnimation.Play();
                    RM_SoundManager.PlaySound("fly", false);
                    break;
                }
            case STATE.Glide:
                {
                    if (DieTimes > 0)
                    {
                        dieFollow();
                        gameManager.SetRunnerDie(this);
                    }
                    break;
                }
            case STATE.PrepareDie:
                {
                    dieFollow();
                    gameManager.SetRunnerDie(this);
                    break;
                }
            case STATE.PrepareFly:
                {
                    State = RM_Runner.STATE.Fly;
                    runnerAnimation.Play();
                    break;
                }
        }
    }

    /// <summary>
    /// true shows the heart and the normal slip and jump buttons; false shows the oil can and the
    /// car buttons. These pairs are always toggled opposite to each other.
    /// </summary>
    public void changeActButton(bool isNormal)
    {
        gameManager.gameManagerUI.heart.SetActive(isNormal);
        gameManager.gameManagerUI.heart.transform.parent.Find("OilCan").gameObject.SetActive(!isNormal);
        RM_NameplateBattleManager.instance.controllerButtons.leftPart.transform.Find("Slip Button").gameObject.SetActive(isNormal);
        RM_NameplateBattleManager.instance.controllerButtons.leftPart.transform.Find("CarSlip Button").gameObject.SetActive(!isNormal);
        RM_NameplateBattleManager.instance.controllerButtons.rightPart.transform.Find("Jump Button").gameObject.SetActive(isNormal);
        RM_NameplateBattleManager.instance.controllerButtons.rightPart.transform.Find("CarJump Button").gameObject.SetActive(!isNormal);
    }
    /// <summary>
    /// Plays the death: it slides the runner 1.5 units forward over 2 seconds and switches physics
    /// off so gravity does not pull the body during the slide. Raising DieTimes stops drain and
    /// keeps the death from being flagged again.
    /// </summary>
    private void dieFollow()
    {
        State = RM_Runner.STATE.Die;
        runnerAnimation.Play();
        iTween.MoveBy(gameObject, new Vector3(1.5f, .0f, .0f), 2.0f);

        RM_SoundManager.PlaySound("ClipDie", false);

        SetPhysics(false);
        DieTimes++;
    }
    /// <summary>
    /// Only sets up the death; the next processState call sees PrepareDie and runs dieFollow and
    /// SetRunnerDie.
    /// </summary>
    public void Die()
    {
        State = RM_Runner.STATE.PrepareDie;
        runnerProperty.health = 0;
    }
    /// <summary>
    /// Reached through Invoke from ReviveFromCar, so it runs by name 0.8 seconds later. It restores
    /// the on-foot buttons and body, clears carId so MaxHealth switches to role health, and
    /// re-grants the shield if autoSheild was set. It then revives without re-entering the car and
    /// starts a 0.5 second rush with a ratio of 10.
    /// </summary>
    private void carDie()
    {
        changeActButton(true);
        transform.Find("Car").gameObject.SetActive(false);
        runnerAnimation.ClearTracks();
        runnerAnimation.ResetCarAnimation();
        transform.Find("Root").gameObject.SetActive(true);
        carId = 0;
        gameObject.GetComponent<SmoothMoves.BoneAnimation>().mMeshColor = Color.white;

        if (autoSheild)
        {
            autoSheild = false;
            GetItemShield(0);
        }
        runnerPhysics.resetGravity();
        Revive(isFromCar: true);
        GetItemRush(0.5f, 10f);
    }
    /// <summary>
    /// Marks the car as dead and freezes physics right away; the switch back to the on-foot body is
    /// delayed by 0.8 seconds.
    /// </summary>
    public void ReviveFromCar()
    {
        IsCarDie = true;
        SetPhysics(false);
        runnerAnimation.skeletonAnimation.skeleton.A = 1;
        Invoke("carDie", 0.8f);
    }

    /// <summary>
    /// Unless called from carDie, a runner that has a Car child is put back into the car using
    /// mCarId. In every case the runner is placed at the camera x minus followOffsetX, health is
    /// refilled to MaxHealth and DieTimes is cleared. For example, with the camera at x 50 and an
    /// offset of 4, the runner reappears at x 46.
    /// </summary>
    public void Revive(bool isFromCar = false)
    {
        if (!isFromCar && transform.Find("Car") != null)
        {
            IsCarDie = false;
            Debug.Log(mCarId.ToString());
            carId =mCarId;
            transform.Find("Car").gameObject.SetActive(true);

            transform.Find("Root").gameObject.SetActive(false);

            gameObject.GetComponent<SmoothMoves.BoneAnimation>().mMeshColor = Color.clear;
            changeActButton(false);

        }
        Vector3 position = transform.position;
        RM_CameraController camera = gameManager.cameraController;
        position.x = camera.transform.position.x - camera.followOffsetX;
        ResetPosition(position);
        runnerProperty.health = MaxHealth;
        DieTimes = 0;
        
        SetPhysics(true);
        RM_SoundManager.PlaySound("ClipRevive", false);
    }
    /// <summary>
    /// A flying runner keeps its position. Any other runner drops in from y 3 through PrepareFall.
    /// Velocity is only cleared on a gravity body, and the jump flags are cleared so that a held
    /// button does not fire a jump on respawn.
    /// </summary>
    public void ResetPosition(Vector3 position)
    {
        if (State != RM_Runner.STATE.Fly)
        {
            position.y = 3.0f;
            transform.position = position;

            State = RM_Runner.STATE.PrepareFall;
        }

        if (GetComponent<Rigidbody>().useGravity)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        IsJumpPressed = false;
        IsLastJumpPressed = false;
    }
    #endregion

    #region physics_interface
    /// <summary>
    /// useGravity stands for the physics state: gravity and isKinematic are always flipped
    /// together, and only when the state really changes, so repeated calls leave velocity alone.
    /// </summary>
    public void SetPhysics(bool active)
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (active)
        {
            if (!body.useGravity)
            {
                body.useGravity = true;
                body.isKinematic = false;
                body.velocity = Vector3.zero;
            }
        }
        else
        {
            if (body.useGravity)
            {
                body.velocity = Vector3.zero;
                body.useGravity = false;
                body.isKinematic = true;
            }
        }
    }
    public void Hurt(float damage)
    {
        runnerProperty.health -= damage;
    }
    #endregion

    #region item_interface
    public bool IsBigActive { get { return bigEffect.IsActive; } }
    /// <summary>
    /// The activation callback doubles the scale and turns on the big NPC destroyer; the big
    /// handler in Item_FrameUpdate sets these back to scale 1 and run speed 1.2. The shield effect
    /// is replayed, likely so that it keeps showing on the larger body.
    /// </summary>
    public void GetItemBig(float effectTime)
    {
        bigEffect.Active(effectTime,
            delegate
            {
                transform.localScale = Vector3.one * 2.0f;
                npcDestroyerBig.SetActive(true);
                
                runnerAnimation.PlayEffectBigThunder(true);
                runnerAnimation.SetRunSpeed(1.0f);
                
                if (IsShieldActive) { runnerAnimation.PlayEffectShield(true); }
            });
    }

    public bool IsCloudActive { get { return cloudEffect.IsActive; } }
    public void GetItemCloud(float effectTime)
    {
        // The cloud item passes 0 to its effect and hands effectTime to roadBuilder instead, which
        // builds the road and clears the pooled NPCs and danger markers.
        cloudEffect.Active(
            0.0f,
            delegate
            {
                roadBuilder.Active(effectTime);
                RM_PoolManager.FreeObjects("NpcRPG");
                RM_PoolManager.FreeObjects("EffectDanger");
            });
    }

    public bool IsGoldCvtActive { get { return goldCvtEffect.IsActive; } }
    public void GetItemGoldCvt(float effectTime)
    {
        goldCvtEffect.Active(
            effectTime,
            delegate
            {
                coinConverter.SetActive(true);
            });
    }

    public bool IsLifeActive { get { return lifeEffect.IsActive; } }
    /// <summary>
    /// Ignored in car mode. The heal is raised by energyItemAddPercent: a value of 20 with a
    /// percent of 0.25 heals 25.
    /// </summary>
    public void GetItemLife(float value)
    {
        if (gameManager.runner.isInCarMode)
            return;
        lifeEffect.Active(
            0.0f,
            delegate
            {
                if (!IsDie)
                {
                    onHeal(value * (1f + RM_Common.GameProperty.energyItemAddPercent));
                    runnerAnimation.PlayEffectLifeUp();
                }
            });
    }

    public bool IsMagnetActive { get { return magnetEffect.IsActive; } }
    public void GetItemMagnet(float effectTime)
    {
        magnetEffect.Active(
            effectTime,
            delegate
            {
                itemCollector.SetActive(true);
                runnerAnimation.PlayEffectMagnet(true);
            });
    }

    public bool IsRushActive { get { return rushEffect.IsActive; } }
    public bool IsDeadRush { get; private set; }
    public bool IsOpenRush { get; private set; }
    /// <summary>
    /// Ignored while a rush is already active; GetItemRushReset does the same steps without that
    /// check and so restarts a rush. Physics is turned off and the runner rises to y 3.6 over 0.15
    /// seconds. For example, from y 1.2 this gives deltaY = (3.6 - 1.2) / 0.15 = 16 units per
    /// second.
    /// </summary>
    public void GetItemRush(float effectTime, float boostRatio, bool isDeadRush = false, bool isOpenRush = false)
    {
        if (!IsRushActive)
        {
            IsDeadRush = isDeadRush;
            IsOpenRush = isOpenRush;
            this.effectTime = effectTime;
            this.boostRatio = boostRatio;
            SetPhysics(false);
            npcDestroyerRush.SetActive(true);
            transientTime = 0.15f;
            deltaY = (3.6f - transform.position.y) / transientTime;
            rushEffect.Active0(effectTime);
        }
    }
    public void GetItemRushReset(float effectTime, float boostRatio, bool isDeadRush = false, bool isOpenRush = false)
    {
        IsDeadRush = isDeadRush;
        IsOpenRush = isOpenRush;
        this.effectTime = effectTime;
        this.boostRatio = boostRatio;
        SetPhysics(false);
        npcDestroyerRush.SetActive(true);
        transientTime = 0.15f;
        deltaY = (3.6f - transform.position.y) / transientTime;
        rushEffect.Active0(effectTime);
    }

    /// <summary>
    /// Moves the runner by deltaY per frame until transientTime runs out, then hands over to the
    /// second effect phase with enterRushMode as its callback. On that last frame it returns
    /// without writing the position, and enterRushMode sets y itself. While the rush is active, the
    /// height moves by ±0.2 around 3.6 with a period of about 1.26 seconds (2π/5).
    /// </summary>
    public void RushModeUpdate()
    {

        Vector3 position = transform.position;
        if (transientTime > 0.0f)
        {
            transientTime -= Time.deltaTime;
            
            position.y += deltaY * Time.deltaTime;

            if (transientTime <= 0.0f)
            {
                rushEffect.Active1(effectTime,
                    delegate
                    {
                        enterRushMode(boostRatio);
                    });
                return;
            }
        }
        if (IsRushActive)
        {
            float delta = (float)Mathf.Sin(Time.timeSinceLevelLoad * 5) * 0.2f;
            position.y = 3.6f + delta;
        }
        transform.position = position;
    }

    public bool IsShieldActive { get { return shieldEffect.IsActive; } }
    /// <summary>
    /// Ignored in car mode. The time is float.MaxValue, so the shield in effect lasts until a hit
    /// in processDamageEvent or ClearItemEffects deactivates it.
    /// </summary>
    public void GetItemShield(float effectTime)
    {
        if (gameManager.runner.isInCarMode) { return; }
        if (shieldEffect == null)
        {
            shieldEffect = new ItemEffect();
        }
        shieldEffect.Active(float.MaxValue,
            delegate
            {
                runnerAnimation.PlayEffectShield(true);
            });
    }

    public bool IsGapActive { get { return roadBuilder.IsActive; } }
    #endregion

    #region additional_game_rule
    /// <summary>
    /// Registers the heal-finished handler. isFinishedHeal is set to true here, but SetActive's
    /// call to DelayBeginDrainHealth sets it back to false for the grace period straight away.
    /// </summary>
    public void AddAllDelegate()
    {
        gameManager.gameManagerUI.mFinishHeal += onFinishHeal;
        isFinishedHeal = true;
    }

    public void RemoveAllDelegate()
    {
        gameManager.gameManagerUI.mFinishHeal -= onFinishHeal;
        isFinishedHeal = true;
    }
    #endregion

    #region item_manager_include
    private RM_StageManager stageManager;
    private RM_GlobalData.GameModeEnum GameMode;
    private Queue<RM_DamageEvent> deferredDamageEvent;

    /// <summary>
    /// Must run before the first Item_FrameUpdate, because it creates every ItemEffect and the
    /// damage queue. The collector, converter, cleaner and road builder are taken from children of
    /// the camera controller and start inactive or cleared.
    /// </summary>
    private void Item_Start()
    {
        Transform cameraController = gameManager.cameraController.transform;
        itemCollector = cameraController.Find("ItemCollector").GetComponent<RM_Catalyst>();
        itemCollector.gameObject.SetActive(false);
        coinConverter = cameraController.Find("CoinConverter").GetComponent<RM_Catalyst>();
        coinConverter.gameObject.SetActive(false);
        screenCleaner = cameraController.Find("ScreenCleaner").GetComponent<RM_ScreenCleaner>();
        screenCleaner.gameObject.SetActive(false);
        roadBuilder = cameraController.Find("RoadBuilder").GetComponent<RM_RoadBuilder>();
        roadBuilder.Clear();
        npcDestroyerBig = transform.Find("NPCDestroyerBig").gameObject;
        npcDestroyerBig.SetActive(false);
        npcDestroyerRush = transform.Find("NPCDestroyerRush").gameObject;
        npcDestroyerRush.SetActive(false);

        stageManager = gameManager.stageManager;
        GameMode = gameManager.GameMode;
        bigEffect = new ItemEffect();
        cloudEffect = new ItemEffect();
        goldCvtEffect = new ItemEffect();
        lifeEffect = new ItemEffect();
        magnetEffect = new ItemEffect();
        rushEffect = new ItemEffectBattleZoneProhibit();
        shieldEffect = new ItemEffect();
        deferredDamageEvent = new Queue<RM_DamageEvent>();
    }

    /// <summary>
    /// Timers, drain and damage only run when GameMode equals the enum's default value; in any
    /// other mode none of the handlers or processDamageEvent run. Each handler passed here undoes
    /// what the matching GetItem callback turned on.
    /// </summary>
    private void Item_FrameUpdate(float deltaTime)
    {
        if (GameMode == default(RM_GlobalData.GameModeEnum))
        {
            bigEffect.Update(deltaTime,
                delegate
                {
                    transform.localScale = Vector3.one;
                    npcDestroyerBig.SetActive(false);
                    runnerAnimation.PlayEffectBigThunder(false);
                    runnerAnimation.PlayEffectBigThunderEnd();
                    runnerAnimation.SetRunSpeed(1.2f);

                    if (IsShieldActive) { runnerAnimation.PlayEffectShield(true); }
                    ClearFullscreen();
                });
            goldCvtEffect.Update(deltaTime,
                delegate
                {
                    coinConverter.SetActive(false);
                });
            magnetEffect.Update(deltaTime,
                delegate
                {
                    itemCollector.SetActive(false);
                    runnerAnimation.PlayEffectMagnet(false);
                });
            rushEffect.Update(deltaTime,
                delegate
                {
                    exitRushMode();
                });
            shieldEffect.Update(deltaTime,
                delegate
                {
                    runnerAnimation.PlayEffectShield(false);
                    ClearFullscreen();
                });
            processDamageEvent();
        }
    }

    /// <summary>
    /// Doubles the physics rush speed, pins the runner at y 3.6 and turns on the collector. The
    /// rush sound is kept in clipRush so that exitRushMode can stop it.
    /// </summary>
    private void enterRushMode(float boostRatio)
    {
        gameManager.ResetForwardSpeed();
        runnerPhysics._rushSpeedMulti = 2.0f;

        Vector3 position = transform.position;
        position.y = 3.6f;
        transform.position = position;
        itemCollector.SetActive(true);
        runnerAnimation.PlayEffectBust(true);
        clipRush = RM_SoundManager.PlaySound("ClipRush", false);
        State = RM_Runner.STATE.PrepareFly;
    }

    RM_Sound clipRush;
    /// <summary>
    /// Reverses enterRushMode and GetItemRush: physics back on, normal speed, destroyer and
    /// collector off. The runner then falls through PrepareFall, the fever check runs again and
    /// both rush flags are cleared.
    /// </summary>
    private void exitRushMode()
    {
        SetPhysics(true);
        runnerPhysics._rushSpeedMulti = 1.0f;
        npcDestroyerRush.SetActive(false);
        itemCollector.SetActive(false);
        runnerAnimation.PlayEffectBust(false);
        runnerAnimation.PlayEffectBustEnd();
        ClearFullscreen();
        State = RM_Runner.STATE.PrepareFall;
        gameManager.feverController.FeverModeCheck();
        IsDeadRush = IsOpenRush = false;
        if (clipRush != null) clipRush.Stop();
        clipRush = null;
    }

    #endregion

    #region effect_event_include
    /// <summary>
    /// The UI is handed the health from before the heal. The result is capped at MaxHealth: 80
    /// health plus 30 with a maximum of 100 gives 100. Setting isFinishedHeal to false pauses the
    /// drain until onFinishHeal.
    /// </summary>
    private void onHeal(float value)
    {
        RM_GameManager.instance.gameManagerUI.heal(runnerProperty.health, value, transform);
        runnerProperty.health = Mathf.Min(runnerProperty.health + value, MaxHealth);
        isFinishedHeal = false;
    }

    /// <summary>
    /// Damage is only queued here and is applied in processDamageEvent during the item pass, after
    /// the state step. Gliding ends at once.
    /// </summary>
    private void onDamageEvent(RM_DamageEvent gameEvent)
    {
        deferredDamageEvent.Enqueue(gameEvent);

        runnerPhysics.ClearGlideState();
    }

    bool isFinishedHeal{get;set;}
    /// <summary>
    /// Resumes drain 0.1 seconds after the UI reports that the heal has finished; the delay is
    /// skipped when the object is inactive, because no coroutine can start then.
    /// </summary>
    private void onFinishHeal()
    {
        if (gameObject.activeInHierarchy)
        DelayBeginDrainHealth(0.1f);
        isFinishedHeal = true;
    }
    public void DelayBeginDrainHealth(float seconds)
    {
        StartCoroutine(delayBeginDrainHealth(seconds));
    }
    /// <summary>
    /// Drain stays off for the given seconds. Overlapping calls each set the flag back to true when
    /// their own wait ends.
    /// </summary>
    IEnumerator delayBeginDrainHealth(float seconds=5f)
    {
        isFinishedHeal = false;
        yield return new WaitForSeconds(seconds);
        isFinishedHeal = true;
    }
    /// <summary>
    /// The drain applies only outside fever, fever rush and battle zones, while alive and not
    /// paused by a heal. The per-second rate is scaled by frame time and slowed by the fatigue
    /// factor: a rate of 2 and a factor of 1 at 0.02 seconds per frame take 0.02.
    /// </summary>
    public void processDamageEvent()
    {
        if (!stageManager.IsFeverMode && DieTimes == 0 && !gameManager.stageManager.IsInBattleZone &&
            !stageManager.feverRush && isFinishedHeal)
        {
            runnerProperty.health -= Time.deltaTime * lostHealthPerSec / (1 + RM_Common.GameProperty.slowDrainFatigueSpeed);
        }

        while (deferredDamageEvent.Count > 0)
        {
            RM_DamageEvent evt = deferredDamageEvent.Dequeue();
            GameObject other = evt.killer;
			// Hits whose killer has been destroyed or deactivated are dropped.
			if (other == null || !other.activeSelf) continue;
            // While big, the runner kills the attacker instead of taking damage, sending OnDie
            // with god power.
            if (IsBigActive)
            {
                RM_AttackMeta attackMeta;
                attackMeta = new RM_AttackMeta();
                attackMeta.killer = gameObject;
                attackMeta.victim = other;
                attackMeta.isGodPower = true;
                attackMeta.victim.SendMessage("OnDie", attackMeta, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Hits during hurt recovery are thrown away, not kept for later. A shield absorbs
                // exactly one hit and is then removed.
                if (runnerAnimation.IsHurtRecovery) { continue; }
                if (IsShieldActive)
                {
                    shieldEffect.Deactive();
                    runnerAnimation.PlayEffectShield(false);
                }
                else
                {
                    // The damage is divided by one plus the reduction: 30 points with a reduction
                    // of 0.5 take 20 health.
                    RM_GameManager.instance.gameManagerUI.hurt(runnerProperty.health, evt.damagePoint / (1 + RM_Common.GameProperty.damageReduction));
                    runnerProperty.health -= evt.damagePoint / (1 + RM_Common.GameProperty.damageReduction);
                    runnerAnimation.PlayEffectHurt();
                }
            }
        }
        // Death is only flagged once and not during a rush, so a rushing runner at zero health
        // lives on until the rush ends. processState acts on the raised DieTimes on a later frame.
        if (runnerProperty.health <= 0 && DieTimes == 0 && !IsRushActive)
        {
            IsNormal = true;
            DieTimes++;
        }
    }
    #endregion
    public bool IsNormal;
    #region function
    /// <summary>
    /// Runs the screen cleaner and road builder for 2 seconds and returns all pooled NPCs and
    /// danger markers.
    /// </summary>
    public void ClearFullscreen()
    {
        screenCleaner.Active(2.0f);
        roadBuilder.Active(2.0f);
        RM_PoolManager.FreeObjects("NpcRPG");
        RM_PoolManager.FreeObjects("EffectDanger");
    }

    /// <summary>
    /// Turns off every timed effect and then runs one item pass with a one-second step, so that
    /// pass sees the effects already off. The camera-side helpers are reset last. Cloud and life
    /// are not turned off here.
    /// </summary>
    public void ClearItemEffects()
    {
        if (bigEffect.IsActive) { bigEffect.Deactive(); }
        if (goldCvtEffect.IsActive) { goldCvtEffect.Deactive(); }
        if (magnetEffect.IsActive) { magnetEffect.Deactive(); }
        if (rushEffect.IsActive) { rushEffect.Deactive(); }
        if (shieldEffect.IsActive) { shieldEffect.Deactive(); }
        Item_FrameUpdate(1.0f);

        itemCollector.Clear();
        coinConverter.Clear();
        screenCleaner.Clear();
        roadBuilder.Clear();
    }

    /// <summary>
    /// Rushes started as dead rushes are not cut short by this call.
    /// </summary>
    public void ClearRushEffect()
    {
        if (rushEffect.IsActive && !IsDeadRush) { rushEffect.Deactive(); }
    }
    #endregion
}
