using UnityEngine;
using SmoothMoves;

/// <summary>
/// Stays idle until the player gets close, then runs slower than the player so it can be caught.
/// FallDown and Escape set its movement afterwards.
/// </summary>
public class RM_NpcRunner : MonoBehaviour
{
    private enum STATE
    {
        Idle,
        Run,
        Away,
        FallDown,
        Escape,
    }
    private STATE state { get; set; }
    private bool isTrigger { get; set; }

    public delegate void StartGameDelegate();
    public StartGameDelegate OnStartGame;

	/// <summary>
    /// 人物身上的装备代号
    /// </summary>
    [HideInInspector]
    public byte RoleId;

    private BoneAnimation boneAnimation;
    private RM_NpcRunnerSkin skin;

    private Transform _transform;

    private GameObject effects;
    private GameObject out_Sign;

    private RM_GameManager gameManager;

    void Awake()
    {
        boneAnimation = this.gameObject.GetComponent<BoneAnimation>();
        skin = this.gameObject.GetComponent<RM_NpcRunnerSkin>();

        _transform = this.transform;

        effects = _transform.FindChild("Effect").gameObject;
        effects.SetActive(false);

        out_Sign = _transform.FindChild("Out_Sign").gameObject;
        out_Sign.SetActive(false);
    }

    void Start()
    {
        gameManager = RM_GameManager.instance;
    }

    /// <summary>
    /// Each enable resets the NPC for reuse. RoleId must be set before enabling, since the outfit
    /// is picked here.
    /// </summary>
    void OnEnable()
    {
        boneAnimation.Play("run");
        skin.RandomCloth(RoleId);
        state = STATE.Idle;
        isTrigger = false;
    }

    /// <summary>
    /// 退出屏幕，关闭NPC
    /// </summary>
    void OnBecameInvisible()
    {
        // Only a caught NPC is switched off when it leaves view, so one still ahead of the player
        // survives being off screen.
        if (state == STATE.Away || state == STATE.Escape)
        {
            effects.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Starts running once it is less than 8 units ahead of the player along x.
        if (_transform.position.x - gameManager.runner.transform.position.x < 8 && state == STATE.Idle)
        {
            state = STATE.Run;
        }
        // Stands still while idle. After being caught it keeps moving even if the global game is
        // not running.
        if ((state != STATE.Idle && gameManager.IsGaming) || isTrigger)
        {
			//只有游戏进行并且没有暂停的时候才计算
            if (gameManager.IsPause == false)
            {
                float speed = RM_GameManager.instance.ForwardSpeed;
                switch (state)
                {
                    // Fallen means stopped. Escape uses exitSpeedRatio, Away moves at full forward
                    // speed, and Run uses esacpeSpeedRatio. At 0.7 the NPC covers 70% of the
                    // player's distance, so the player closes in.
                    case STATE.FallDown:
                        speed = 0;
                        break;
                    case STATE.Escape:
                        speed *= exitSpeedRatio;
                        break;
                    case STATE.Away:
                        break;
                    default:
                        speed *= esacpeSpeedRatio;
                        break;
                }

                Vector3 position = _transform.position;
                position.x += speed * Time.deltaTime;
                _transform.position = position;
            }
        }
    }

    /// <summary>
    /// 碰到主角
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        // Only a running NPC triggers, and switching to Away stops it from triggering twice.
        // OnStartGame must be assigned.
        if (other.CompareTag("Player") && state == STATE.Run)
        {
            isTrigger = true;
            state = STATE.Away;
            OnStartGame();
        }
    }

    public void FallDown()
    {
        effects.SetActive(true);
        boneAnimation.Play("die");
        state = STATE.FallDown;
    }

	/// <summary>
    /// 逃跑
    /// </summary>
    public void Escape()
    {
        state = STATE.Escape;
    }

	/// <summary>
	/// 速度速度比
	/// </summary>
    public float esacpeSpeedRatio = 0.7f;
    public float exitSpeedRatio = 0.7f;

    #region pause & resume
    private bool isPause;
    public bool IsPause
    {
        get
        {
            return isPause;
        }

        set
        {
            // Acts only on a change. Resuming does not replay run on a fallen NPC, so the die pose
            // stays.
            if (isPause != value)
            {
                isPause = value;
                if (isPause)
                {
                    boneAnimation.Stop();
                }
                else
                {
                    if (state != STATE.FallDown)
                    {
                        boneAnimation.Play("run");
                    }
                }

            }
        }
    }
    #endregion
}
