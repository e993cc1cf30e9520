using UnityEngine;

/// <summary>
/// 音符游戏控制器
/// </summary>
public class RM_NameplateBattlePanel : MonoBehaviour
{
    /// <summary>
    /// 内部状态
    /// </summary>
    private enum PANEL_STATE
    {
        Closed,
        Closing,
        Opening,
        Opened,
    }
    private PANEL_STATE state { get; set; }
    private UIPanel uiPanel;

    /// <summary>
    /// 音符组件
    /// </summary>
    public RM_NameplateBattleNotes battleNotes;

    /// <summary>
    /// 倒数计时器
    /// </summary>
    public RM_NameplateBattleTimer battleTimer;

	/// <summary>
	/// 动画用时
	/// </summary>
    public float fadeTime = 0.2f;

    /// <summary>
    /// 暂停
    /// </summary>
    public bool IsPause { get; set; }

    /// <summary>
    /// 是否正在游戏
    /// </summary>
    public bool IsGaming { get; private set; }

    void Awake()
    {
        //UI Panel
        uiPanel = this.GetComponent<UIPanel>();
        
        //Panel状态改变，关闭UI
        state = PANEL_STATE.Closed;
        
        //游戏
        battleNotes.OnNotesMatch += onNotesMatch;
        
        //倒数计时器，计时完成回调
        battleTimer.OnTimeUp += onTimeUp;
    }

    /// <summary>
    /// Hidden at start. Awake has already run, so the callbacks stay subscribed while the panel is
    /// inactive.
    /// </summary>
    void Start()
    {
        this.gameObject.SetActive(false);
        IsGaming = false;
    }

    /// <summary>
    /// Panel面板的动画
    /// </summary>
    /// <param name="value"></param>
    private void onValueUpdate(float value)
    {
        // iTween calls this and both completion handlers by name through SendMessage, so renaming
        // them breaks the fade.
        uiPanel.alpha = value;
    }

    /// <summary>
    /// 面板出现回调
    /// </summary>
    private void onFadeInCompleted()
    {
        // The countdown starts only after the fade-in, so the player's time excludes the fade.
        // Input is accepted from here as well.
        battleTimer.Restart();
        IsGaming = true;
        state = PANEL_STATE.Opened;
    }

    /// <summary>
    /// 面板隐藏回调
    /// </summary>
    private void onFadeOutCompleted()
    {
        state = PANEL_STATE.Closed;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开游戏
    /// </summary>
    /// <param name="notesCount">音符数量</param>
    /// <param name="intevalTime">倒数时间</param>
    public void Open(int notesCount, float intevalTime)
    {
        // Opens only from a fully closed, inactive panel, so a repeated call during a fade does
        // nothing.
        if (this.gameObject.activeInHierarchy == false && state == PANEL_STATE.Closed)
        {
            // Notes and timer are set up while still hidden, so the first visible frame already
            // shows the new sequence.
            battleNotes.RandomNotes(notesCount);
            battleTimer.ResetTime(intevalTime);

            state = PANEL_STATE.Opening;
            uiPanel.alpha = 0;
            this.gameObject.SetActive(true);
            // Stops any running fade on this object so an old completion callback cannot overwrite
            // the new state.
            iTween.Stop(this.gameObject);
            iTween.ValueTo(uiPanel.gameObject, iTween.Hash(
               "from", 0,
               "to", 1,
               "time", fadeTime,
               "onupdate", "onValueUpdate",
               "oncomplete", "onFadeInCompleted"
               ));
        }
    }
	
	/// <summary>
    /// 关闭游戏，并且恢复背景颜色
    /// </summary>
    public void Close()
    {
        // Only an opened panel fades out. A call during the fade-in leaves it open.
        if (this.gameObject.activeInHierarchy && state == PANEL_STATE.Opened)
        {
            state = PANEL_STATE.Closing;
            uiPanel.alpha = 1;

            IsGaming = false;
            iTween.Stop(this.gameObject);
            iTween.ValueTo(uiPanel.gameObject, iTween.Hash(
               "from", 1,
               "to", 0,
               "time", fadeTime,
               "onupdate", "onValueUpdate",
               "oncomplete", "onFadeOutCompleted"
               ));
        }
		
		// Runs one second later whether or not the panel was closing, tinting every object tagged
		// Background to white over one second.
		Invoke("relayFromBlack", 1.0f);
    }

	private void relayFromBlack()
	{
		GameObject[] bgs = GameObject.FindGameObjectsWithTag("Background");
		
		Color c = new Color();
		c.r = 1.0f;
		c.g = 1.0f;
		c.b = 1.0f;
		c.a = 1.0f;
		
		for (int a = 0; a < bgs.Length; ++a)
		{
			iTween.ColorTo(bgs[a], iTween.Hash("color", c, "time", 1.0f));
		}
	}

    #region notes control
    public void PushLeftNote()
    {
        // Input counts only between the end of the fade-in and the result, and never while paused.
        if (IsGaming == true && IsPause == false)
            battleNotes.PushLeftNote();
    }
    public void PushRightNote()
    {
        if (IsGaming == true && IsPause == false)
            battleNotes.PushRightNote();
    }
    public void PushUpNote()
    {
        if (IsGaming == true && IsPause == false)
            battleNotes.PushUpNote();
    }
    public void PushDownNote()
    {
        if (IsGaming == true && IsPause == false)
            battleNotes.PushDownNote();
    }
    #endregion

    #region delegate
    private void onNotesMatch(bool match)
    {
        //完成输入停止计时器
        battleTimer.Stop();
        IsGaming = false;
        
        //回调，音符输入结果
        if (OnBattleState != null)
            OnBattleState(match);
    }

    //计时结束回调
    private void onTimeUp()
    {
        // The timer has already stopped itself before calling this.
        IsGaming = false;
        
        //回调，音符输入结果
        if (OnBattleState != null)
            OnBattleState(false);
    }

    public delegate void BattleStateDelegate(bool success);
    public BattleStateDelegate OnBattleState;
    #endregion
}
