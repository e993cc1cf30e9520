using UnityEngine;

/// <summary>
/// Floating pickup that starts the mission on contact with the player and writes both lines of the
/// progress panel.
/// </summary>
public class RandomTask : MonoBehaviour
{
    /// <summary>
    /// 任务随机时上下悬浮的速度。
    /// </summary>
    public float _taskFloatSpeed = 1.5f;

    /// <summary>
    /// 任务节点的Transform。
    /// </summary>
    private Transform _transform;

    /// <summary>
    /// 任务节点的Y轴位置。
    /// </summary>
    private float _originalY;

    /// <summary>
    /// 玩家逻辑器。
    /// </summary>
    private RM_Runner _runner;

    /// <summary>
    /// 游戏管理器。
    /// </summary>
    private RM_GameManager _gameManager;

    /// <summary>
    /// 判断任务是否被显示。
    /// </summary>
    private bool _isShowed;

    /// <summary>
    /// 场景中共享的随机任务进度面板。
    /// </summary>
    private static GameObject _sharedTaskPanel;

    /// <summary>
    /// 随机任务的触发器。
    /// </summary>
    public bool _taskTriggered
    {
        get;
        set;
    }

    /// <summary>
    /// 随机任务进度面板。
    /// </summary>
    public GameObject _RandomTaskPanel
    {
        get;
        set;
    }

    /// <summary>
    /// 初始化需要用到的Transform,任务Y坐标,游戏管理器,任务位置,任务是否显示。
    /// </summary>
    void Start()
    {
        _transform = gameObject.transform;
        _originalY = _transform.position.y;
        _gameManager = RM_GameManager.instance;

        _isShowed = false;

        if (_sharedTaskPanel == null)
        {
            _sharedTaskPanel = GameObject.FindGameObjectWithTag("RandomTaskPanel");
        }
        _RandomTaskPanel = _sharedTaskPanel;
        _RandomTaskPanel.SetActive(false);
    }

    /// <summary>
    /// 随机任务的浮动。
    /// </summary>
    void Update()
    {
        if (!_gameManager.runner)
        {
            return;
        }

        Vector3 pos = _transform.localPosition;

        // Moves only while within 10 units of the runner: bobs by up to 1 around its start height
        // and drifts forward at ForwardSpeed / _taskFloatSpeed, e.g. 12 / 1.5 = 8 units per
        // second. _taskFloatSpeed must not be zero.
        if (Mathf.Abs(pos.x - _gameManager.runner.transform.position.x) < 10)
        {
            float floatDis = Mathf.Sin(Time.timeSinceLevelLoad);

            pos.y = _originalY + floatDis;

            pos.x += _gameManager.ForwardSpeed * Time.deltaTime / _taskFloatSpeed;

            _transform.localPosition = pos;

            _isShowed = true;
        }

        //如果和玩家的距离大于20并且已经显示过了，则隐藏当前的游戏物体。
        if (pos.x - _gameManager.runner.transform.position.x < -20 && _isShowed)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置随机任务进度的标题提示。
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetLabelText(string value)
    {
        // The panel is hidden in Start, so each setter turns it back on before writing.
        _RandomTaskPanel.SetActive(true);

        UILabel label = _RandomTaskPanel.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = value;
    }

    /// <summary>
    /// 设置随机任务进度的状态提示。
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetLabelText2(string value)
    {
        _RandomTaskPanel.SetActive(true);

        UILabel label = _RandomTaskPanel.transform.FindChild("Label2").GetComponent<UILabel>();
        label.text = value;
    }

    /// <summary>
    /// 触发器的功能，与玩家碰撞并且更新随机任务的UI。
    /// </summary> 
    void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged Player start the mission.
        if (other.CompareTag("Player"))
        {
            TaskStart();
        }
    }

    /// <summary>
    /// 开始随机任务，播放相应动画。
    /// </summary>
    void TaskStart()
    {
        _RandomTaskPanel.SetActive(true);

        _taskTriggered = true;
        _gameManager.runner.runnerAnimation.PlayEffectBaowu();
    }
}
