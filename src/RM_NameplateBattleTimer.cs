using UnityEngine;


/// <summary>
/// 倒数计时器
/// </summary>
public class RM_NameplateBattleTimer : MonoBehaviour {
    RM_GameManager gameManager;
    /// <summary>
    /// 内部状态
    /// </summary>
    private enum STATE
    {
        Stopped,
        Started,
        Paused,
    };
    private STATE state { get; set; }

    /// <summary>
    /// 倒数条
    /// </summary>
    private UISlider timeBar;

    /// <summary>
    /// 倒数条失血量
    /// </summary>
    private float oneOverIntervalTime;

    /// <summary>
    /// 时间都为0时的回调
    /// </summary>
    public TimeUpDelegate OnTimeUp;

	/// <summary>
	/// 主体控制器
	/// </summary>
    private RM_NameplateBattlePanel battlePanel;

    void Awake()
    {
        timeBar = this.GetComponent<UISlider>();
        battlePanel = this.gameObject.transform.parent.GetComponent<RM_NameplateBattlePanel>();
    }

    void Start()
    {
        gameManager = RM_GameManager.instance;
    }

    void Update()
    {
        // Runs only while the global game is running and unpaused. The panel's own pause is
        // handled in stateCheck.
        if (gameManager.IsPause == false && gameManager.IsGaming == true)
        {
            stateCheck();
            stateUpdate();
        }
    }

    /// <summary>
    /// 状态切换检查
    /// </summary>
    private void stateCheck()
    {
        // Only Started and Paused switch into each other, so a stopped timer stays stopped when
        // the panel unpauses.
        if (battlePanel.IsPause)
        {
            if (state == STATE.Started)
            {
                state = STATE.Paused;
            }
        }
        else
        {
            if (state == STATE.Paused)
            {
                state = STATE.Started;
            }
        }
    }

	/// <summary>
	/// 游戏计算
	/// </summary>
    private void stateUpdate()
    {
        if (state == STATE.Started)
        {
            // The bar drains from 1 to 0 over intervalTime seconds of unpaused time. With
            // intervalTime 5 it loses 0.2 per second.
            timeBar.value -= oneOverIntervalTime * Time.deltaTime;
            if (timeBar.value <= 0)
            {
                // Set to Stopped before the callback so time-up fires once.
                state = STATE.Stopped;
                if (OnTimeUp != null)
                    OnTimeUp();
            }
        }
    }

    /// <summary>
    /// 设置时间
    /// </summary>
    /// <param name="intervalTime"></param>
    public void ResetTime(float intervalTime)
    {
        timeBar.value = 1;
        // intervalTime must be above zero. Zero gives an infinite rate and the bar empties on the
        // first frame.
        oneOverIntervalTime = 1 / intervalTime;
        // Reset leaves the timer stopped until Restart is called.
        state = STATE.Stopped;
    }
    /// <summary>
    /// 开始计时
    /// </summary>
    public void Restart()
    {
        state = STATE.Started;
    }
    /// <summary>
    /// 停止计时
    /// </summary>
    public void Stop()
    {
        state = STATE.Stopped;
    }
    public bool IsRunning
    {
        get { return state == STATE.Started; }
    }

	/// <summary>
    /// 时间都为0时的回调
    /// </summary>
    public delegate void TimeUpDelegate();
}
