/*
 * Moves the runner and runs its state machine. FixedUpdate raycasts for ground, then
 * processJumping, processSlip and processExtraJumping each read runner.State, pick a next state
 * (the Prepare values) and write it back; any jump force they set in addedForce is applied once as
 * an upward force. Update moves the runner along x by the game speed times the rush and catch-up
 * multipliers, pins z and rotation, and places the shadow. Physics_Start must run first, and glide
 * changes the global Physics.gravity.
 */
using UnityEngine;

// physics compoent
public class RM_Runner_Physics : MonoBehaviour 
{
    private RM_GameManager gameManager;
    private RM_CameraController cameraController;
    private RM_Runner runner;
    private RM_Runner_Animation runnerAnimation;
    private RM_Runner_Property runnerPropery;

    private SphereCollider collideBody;
    private Vector3 collideBodyStandup;
    private Vector3 collideBodySlip;

    private Transform topBlockChecker;
    private Vector3 topBlockCheckerStandup;
    private Vector3 topBlockCheckerSlip;

    /// <summary>
    /// Extra forward multiplier used only while the camera reports the runner behind it and fever
    /// mode is off.
    /// </summary>
    [HideInInspector]
    public float KeepUpSpeedMultiply;
    /// <summary>
    /// Set by SpeedUp to 2, 0.3 or 1, and applied only in processVelocityUpdate.
    /// </summary>
    public float _rushSpeedMulti { get; set; }

    private RaycastHit rayHit;
    [SerializeField]
    private LayerMask layerMask;


    [HideInInspector]
    public Vector3 gravity;
    [HideInInspector]
    public Vector3 glideGravity;
    [HideInInspector]
    public float glideTime;
    [HideInInspector]
    public float FirstJumpForce;
    [HideInInspector]
    public float SecondJumpForce;
    [HideInInspector]
    public int MaxJumpTimes;

    /// <summary>
    /// One-shot upward force set by the jump steps; FixedUpdate applies it and then resets it to
    /// zero.
    /// </summary>
    private float addedForce;

    /// <summary>
    /// Pending kill or bounce jump: the force to apply, a forward speed multiplier with its
    /// remaining duration, and an x position to snap to. A zero position means no snap.
    /// </summary>
    private float killJumpForce;
    private float killJumpVelocityMultiply;
    private float killJumpDuration;
    private Vector3 killJumpPosition;

    public void Physics_Start()
    {
        gameManager = RM_GameManager.instance;
        cameraController = gameManager.cameraController;
        runner = gameObject.GetComponent<RM_Runner>();
        runnerAnimation = runner.runnerAnimation;
        runnerPropery = runner.runnerProperty;

        collideBody = GetComponent<SphereCollider>();
        collideBodyStandup = collideBody.center;
        collideBodySlip = new Vector3(0.1f, 0, collideBodyStandup.z);

        topBlockChecker = transform.FindChild("TopBlockCheck");
        topBlockCheckerStandup = topBlockChecker.localPosition;
        // When slipping, the top checker moves to the runner's own origin.
        topBlockCheckerSlip = Vector3.zero;

        // Starts at normal speed; SpeedUp changes it later.
        _rushSpeedMulti = 1;
    }

    void FixedUpdate()
    {
        if (gameManager.IsGaming && gameObject.activeInHierarchy && !gameManager.IsPause)
        {
            // The runner stands on ground when ground (the layers of layerMask) is right below its body.
            runner.IsOnGround = Physics.Raycast(collideBody.bounds.center, Vector3.down, collideBody.bounds.extents.y + 0.05f, layerMask);
            // Order matters: processExtraJumping runs last, so a kill or bounce jump overrides a
            // normal jump's force and state in the same step.
            processJumping();
            processSlip();
            processExtraJumping();

            if (addedForce != 0)
            {
                // Velocity is zeroed before the force so jump height does not depend on the
                // current fall speed; kinematic bodies skip this.
                if (!GetComponent<Rigidbody>().isKinematic)
                {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
                GetComponent<Rigidbody>().AddForce(new Vector3(0, addedForce, 0));
                addedForce = 0;
            }

            runner.RushModeUpdate();
        }
    }
	
    void Update()
    {
        if (gameManager.IsGaming && gameObject.activeInHierarchy && !gameManager.IsPause)
        {
            // Forward motion is done here by moving the transform each frame, not through the
            // rigidbody.
            processVelocityUpdate();
        }
    }

    /// <summary>
    /// The sphere collider is switched off entirely while slipping, and the top checker is lowered.
    /// </summary>
    public void Slip(bool slip)
    {
        collideBody.enabled = !slip;
        topBlockChecker.localPosition = slip ? topBlockCheckerSlip : topBlockCheckerStandup;
    }

    public float ForwardSpeed { get; private set; }

    /// <summary>
    /// Fixed-step version of the forward motion: it writes x into the rigidbody velocity and leaves
    /// y as it is, without the rush multiplier.
    /// </summary>
    void processVelocity()
    {
        float velocity = runner.IsDie ? 0 : gameManager.ForwardSpeed;

        if (killJumpDuration > 0)
        {
            velocity *= killJumpVelocityMultiply;
            killJumpDuration -= Time.fixedDeltaTime;
        }

        Vector3 velocityValue = GetComponent<Rigidbody>().velocity;

        bool notblocked = !runner.IsTopBlocked && !runner.IsBottomBlocked;
        if (notblocked)
        {
            if (cameraController.IsBehindCamera(runner.transform) > 0 && !gameManager.stageManager.IsFeverMode)
            {
                velocity *= KeepUpSpeedMultiply;
            }
            velocityValue.x = velocity;
        }
        else
        {
            velocityValue.x = 0;
        }

        ForwardSpeed = velocityValue.x;
        GetComponent<Rigidbody>().velocity = velocityValue;
    }

    void processVelocityUpdate()
    {
        // A dead runner gets zero forward speed; otherwise the game's speed is scaled by the rush
        // multiplier.
        float velocity = runner.IsDie ? 0 : gameManager.ForwardSpeed * _rushSpeedMulti;
        // The kill-jump speed multiplier keeps applying until the remaining duration drops below
        // -0.05.
        if (killJumpDuration > -0.05f)
        {
            velocity *= killJumpVelocityMultiply;
            killJumpDuration -= Time.deltaTime;
        }

        bool notblocked = !runner.IsTopBlocked && !runner.IsBottomBlocked;
        if (notblocked)
        {
            if (cameraController.IsBehindCamera(runner.transform) > 0 && !gameManager.stageManager.IsFeverMode)
            {
                velocity *= KeepUpSpeedMultiply;
            }
        }
        else
        {
            // Any top or bottom block stops forward motion completely.
            velocity = 0;
        }

        ForwardSpeed = velocity;
        float deltaTime = Time.deltaTime;
        Vector3 position = runner.transform.position;
        position.x += velocity * deltaTime;
        // z is pinned to 0 and rotation reset every frame so the runner stays in its plane.
        position.z = 0;
        runner.transform.position = position;
        runner.transform.rotation = Quaternion.identity;

        if (Physics.Raycast(runner.transform.position, new Vector3(0, -1, 0), out rayHit, 20, layerMask))
        {
            runnerAnimation.effectShadow.SetActive(true);

            // Height is measured from the hit collider's transform y, not from the hit point.
            float distance = runner.transform.position.y - rayHit.collider.transform.position.y;

            // Up to 2 units above ground the shadow is full size (1, 0.4, 1). Beyond that it
            // scales by (10 - distance) / 8: at 6 units it is half size, (0.5, 0.2, 0.5), and at
            // 10 or more it is zero.
            if (distance > 2)
            {
                float scaleNum = 10 - distance;
                if (scaleNum > 0)
                    runnerAnimation.effectShadow.transform.localScale = new Vector3(1, 0.4f, 1) * (scaleNum / 8);
                else
                    runnerAnimation.effectShadow.transform.localScale *= 0;
            }
            else if (distance <= 2)
            {
                runnerAnimation.effectShadow.transform.localScale = new Vector3(1, 0.4f, 1);
            }

            runnerAnimation.effectShadow.SetActive(true);

            Vector3 positionTemp = runner.transform.position;
            // The shadow sits 0.6 above the ground collider's origin, directly below the runner.
            positionTemp.y = rayHit.collider.transform.position.y + 0.6f;
            runnerAnimation.effectShadow.transform.position = positionTemp;

        }
        else
        {
            runnerAnimation.effectShadow.SetActive(false);
        }
    }

    /// <summary>
    /// Only the sign of the argument matters: positive means double speed, negative means 0.3
    /// speed, and zero means normal. The run clip speed changes to match.
    /// </summary>
    public void SpeedUp(int speedUp)
    {
        if (speedUp >= 1)
        {
            _rushSpeedMulti = 2;
            runnerAnimation.SetRunSpeed(2.0f);
        }
        else if (speedUp <= -1)
        {
            _rushSpeedMulti = 0.3f;
            runnerAnimation.SetRunSpeed(0.4f);
        }
        else
        {
            _rushSpeedMulti = 1.0f;
            runnerAnimation.SetRunSpeed(1.2f);
        }
    }

    public int JumpTimes { get; private set; }

    public bool IsGlideEnabled { get; set; }
    private bool isGlided { get; set; }
    private float leftGlideTime { get; set; }

    public void ClearGlideState()
    {
        leftGlideTime = 0;
        Physics.gravity = gravity;
    }

    public bool IsInputEnabled
    {
        // Jump input is ignored during rush, during a kill jump unless the runner is falling, and
        // after any death.
        get { return !runner.IsRushActive && (killJumpDuration <= 0 || runner.State == RM_Runner.STATE.Fall) && runner.DieTimes == 0; }
    }

    /// <summary>
    /// Walking off an edge in Run counts as one jump used. A rising press of the jump key then
    /// jumps while JumpTimes is below MaxJumpTimes. With a maximum of 2: press one gives
    /// FirstJumpForce, press two gives SecondJumpForce, and press three adds no force but sets
    /// JumpTimes to 3. That value is the glide trigger below.
    /// </summary>
    void processJumping()
    {
        bool lastPressed = runner.IsLastJumpPressed;
        bool jumpPressed = runner.IsJumpPressed;

        RM_Runner.STATE state = runner.State;

        if (!runner.IsOnGround && state == RM_Runner.STATE.Run)
        {
            state = RM_Runner.STATE.PrepareFall;
            JumpTimes++;
        }

        if (IsInputEnabled)
        {
            if (lastPressed != jumpPressed && jumpPressed)
            {
                if (state == RM_Runner.STATE.Run ||
                    (state == RM_Runner.STATE.Slip 
                        && !runner.IsUnderCeiling) 
                        || ((state == RM_Runner.STATE.Jump || state == RM_Runner.STATE.Jump2 || state == RM_Runner.STATE.Fall)
                            && JumpTimes <= MaxJumpTimes))
                {
                    if (JumpTimes < MaxJumpTimes)
                    {
                        addedForce = JumpTimes == 0 ? FirstJumpForce : SecondJumpForce;

                        if (JumpTimes == 0)
                        {
                            state = RM_Runner.STATE.PrepareJump;

                        }
                        else
                        {
                            state = RM_Runner.STATE.PrepareJump2;
                            Slip(true);
                            // The second jump uses the slip pose: collider off and effects
                            // lowered.
                            runnerAnimation.Slip(true);
                        }

                        runnerPropery.jumpTimes++;
                    }
                    JumpTimes++;
                }
            }
        }

        // Kept so the next step can tell a fresh press from a held key.
        runner.IsLastJumpPressed = jumpPressed;
        
        if (IsGlideEnabled)
        {
            // A glide starts only once per airtime: after the extra press, while the key is held
            // and the runner is no longer rising. It zeroes velocity and switches gravity to
            // glideGravity.
            if (jumpPressed && JumpTimes == MaxJumpTimes + 1 && !isGlided && GetComponent<Rigidbody>().velocity.y <= 0)
            {
                state = RM_Runner.STATE.PrepareGlide;
                Slip(true);
                runnerAnimation.Slip(true);

                if (!GetComponent<Rigidbody>().isKinematic)
                {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
                Physics.gravity = glideGravity;
                isGlided = true;
                leftGlideTime = glideTime;
            }
            else if (state == RM_Runner.STATE.Glide)
            {
                leftGlideTime -= gameManager.deltaTime;
                // Releasing the key or running out of glide time ends the glide and restores
                // normal gravity.
                if (!jumpPressed || leftGlideTime <= 0)
                {
                    state = RM_Runner.STATE.PrepareFall;
                    Slip(false);
                    runnerAnimation.Slip(false);
                    Physics.gravity = gravity;
                }
            }
        }

        if (state == RM_Runner.STATE.Jump || state == RM_Runner.STATE.Jump2)
        {
            // At the top of the jump (vertical velocity zero or less) the state moves to falling.
            if (GetComponent<Rigidbody>().velocity.y <= 0)
            {
                state = RM_Runner.STATE.PrepareFall;
                Slip(false);
                runnerAnimation.Slip(false);
            }
        }
        else if (state == RM_Runner.STATE.Fall || state == RM_Runner.STATE.Glide)
        {
            // Landing from a fall or glide resets the jump count, glide flag, gravity and slip
            // pose, and plays a landing sound that depends on big mode.
            if (runner.IsOnGround)
            {
                state = RM_Runner.STATE.PreareRun;

                Slip(false);
                runnerAnimation.Slip(false);
                Physics.gravity = gravity;
                JumpTimes = 0;
                isGlided = false;

                if (runner.IsBigActive)
                {
                    RM_SoundManager.PlaySound("ClipLandingOnBig");
                }
                else
                {
                    RM_SoundManager.PlaySound("ClipLanding");
                }
            }
        }

        // All state changes above are collected in the local and written back once.
        runner.State = state;
    }

    void resetExtraJump()
    {
        killJumpVelocityMultiply = 1;
        killJumpDuration = 0;
        killJumpPosition = Vector3.zero;
        ClearGlideState();
    }

    /// <summary>
    /// Stores the bounce parameters; processExtraJumping applies the force in the next FixedUpdate.
    /// </summary>
    void onBounceEvent(RM_BounceEvent bounceEvent)
    {
        resetExtraJump();

        killJumpForce = bounceEvent.force;
        killJumpPosition = bounceEvent.killer.transform.position;
        killJumpVelocityMultiply = bounceEvent.velocityMultiply;
        killJumpDuration = bounceEvent.duration;
    }

    void onKillJumpEvent(RM_KillJumpEvent killJumpEvent)
    {
        resetExtraJump();

        // Scales the second jump force by the negated y of the jump direction; a y of -1 gives the
        // full SecondJumpForce upward.
        killJumpForce = SecondJumpForce * -killJumpEvent.jumpDir.y;
    }

    void processExtraJumping()
    {
        // Snaps x to the stored killer position if there is one, applies the force once, and
        // counts it as one jump already used.
        if (killJumpForce != 0)
        {
            if (killJumpPosition != Vector3.zero)
            {
                Vector3 position = transform.position;
                position.x = killJumpPosition.x;
                transform.position = position;
            }
            addedForce = killJumpForce;
            killJumpForce = 0;
            JumpTimes = 1;
            runner.State = RM_Runner.STATE.PrepareJump;
        }
    }
    
    /// <summary>
    /// Run with slip held enters the slip state. Slip ends only when the key is released and
    /// nothing is overhead.
    /// </summary>
    private void processSlip()
    {
        bool slipPressed = runner.IsSlipPressed; 

        RM_Runner.STATE state = runner.State;

        if (state == RM_Runner.STATE.Run)
        {
            if (slipPressed)
            {
                state = RM_Runner.STATE.PrepareSlip;
                Slip(true);
                runnerAnimation.Slip(true);
            }
        }
        else if (state == RM_Runner.STATE.Slip)
        {
            if (!slipPressed && !runner.IsUnderCeiling)
            {
                state = RM_Runner.STATE.PreareRun;
                Slip(false);
                runnerAnimation.Slip(false);
            }
        }

        runner.State = state;
    }

    public void resetGravity()
    {
        Physics.gravity = gravity;
    }
}
