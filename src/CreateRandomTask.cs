using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one random mission per endless run: places the pickup, takes a baseline when it is touched,
/// and shows progress until the level-scaled goal is met.
/// </summary>
public class CreateRandomTask : MonoBehaviour
{

    /// <summary>
    /// 任务节点，包含了任务图片，任务标题和任务状态三个UI。 
    /// </summary>
    public GameObject _taskPerfab;

    /// <summary>
    /// 任务完成节点，包含了任务完成的UI。
    /// </summary>
    public GameObject _taskFinishedPerfab;

    /// <summary>
    /// 任务开始节点，包含了任务图片，任务标题和任务状态三个UI。
    /// </summary>
    public GameObject _taskStartPerfab;

    /// <summary>
    /// 任务实例化。
    /// </summary>
    public GameObject _taskInstantce;

    /// <summary>
    /// 任务完成实例化。
    /// </summary>
    private GameObject _taskFinishedInstantce;

    /// <summary>
    /// 任务开始实例化。
    /// </summary>
    private GameObject _taskStartInstantce;

    /// <summary>
    /// 游戏管理器。
    /// </summary>
    private RM_GameManager _gameManager;

    /// <summary>
    /// 随机任务实体。
    /// </summary>
    public RM_Config.RandomMission _randomTask;

    /// <summary>
    /// 随机任务系数实体，是一个二维数组，20级和40级分别有系数。
    /// </summary>
    public RM_Config.RandomMissionMultiplier _randomTaskMultiplier;

    /// <summary>
    /// 随机任务出现距离的区间。
    /// </summary>
    private RM_Config.RandomMissionRatio _randomTaskRatio;

    /// <summary>
    /// 随机任务Id。
    /// </summary>
    private int _taskId;

    /// <summary>
    /// 随机任务的类型。
    /// </summary>
    private int _taskType;

    /// <summary>
    /// 判断任务是否开始。
    /// </summary>
    public bool _taskStart;

    /// <summary>
    /// 随机任务参数初值，主要用于单局内任务条件类。
    /// </summary>
    public float _startParam;

    /// <summary>
    /// 判断任务进度。
    /// </summary>
    public float _currentParam;

    /// <summary>
    /// 随机任务是否为游戏少于X局的任务。
    /// </summary>
    private bool _forTest;

    /// <summary>
    /// 判断是否初始化完成。
    /// </summary>
    private bool _isInited;

    /// <summary>
    /// 随机任务是否完成。
    /// </summary>
    private bool _randomTaskFinish;

    /// <summary>
    /// “任务进度”UI，包含任务条件，任务状态。
    /// </summary>
    private GameObject _RandomTaskPanel;

    /// <summary>
    /// 初始化任务位置，动画，参数等信息。
    /// </summary>
    void Start()
    {
        //当玩家非ENDLESSRUNNING模式时，引擎中的随机任务类始终保持不变。
        if (RM_GameManager.instance.GameMode != Game_Mode.ENDLESSRUNNING)
        {
            // Leaves _isInited false, so Update never does anything outside endless-running mode.
            return;
        }

        //获取游戏管理器。
        _gameManager = RM_GameManager.instance;
        _RandomTaskPanel = GameObject.FindGameObjectWithTag("RandomTaskPanel");

        // Stays -1 when no task is found, and Update then tracks nothing.
        _taskId = -1;

        //根据任务Id读取相应的任务配置信息。
        if (RM_Common.GameProperty.randomTaskId > 0)
        {
            // An id of 0 means no task this run; the else branch then hides the progress panel.
            _randomTask = this.GetRandomTask(RM_Common.GameProperty.randomTaskId);
        }

        //初始化任务类型，任务参数，是否开始任务。
        if (_randomTask != null)
        {
            _taskId = _randomTask.id;
            _taskType = _randomTask.questType;

            _taskStart = false;
            _gameManager.randomTaskStart = _taskStart;

            _startParam = 0;
            _currentParam = 0;
            _forTest = false;

            // Needs an entry for the exact role level; there is no nearest-level fallback.
            _randomTaskMultiplier = GetRandomTaskMultiplier(RM_Common.RoleProperty.level);

            // Only the first configured entry is used; the result is null when the list is empty.
            _randomTaskRatio = GetRandomTaskRatio();

            //实例化任务位置，任务开始之后，放到地面上，并跟随玩家一起移动。
            _taskInstantce = (GameObject)Instantiate(_taskPerfab);
            _taskInstantce.name = "RandomTaskInstantce";
            _taskInstantce.SetActive(true);
            _taskInstantce.transform.parent = this.transform;
            float newPosx = 0;
            if (!_forTest)
            {
                // The int overload excludes the maximum, e.g. 200 and 500 give x from 200 to 499.
                newPosx = Random.Range((int)_randomTaskRatio.minAppearDistance, (int)_randomTaskRatio.maxAppearDistance);
            }
            else
            {
                newPosx = Random.Range(20, 50);
            }
            _taskInstantce.transform.position = new Vector3(newPosx, 3.2f, 0);
            _isInited = true;

            // The start and finish markers are created hidden, then each is shown for 1.5 s and
            // destroyed.
            _taskFinishedInstantce = (GameObject)Instantiate(_taskFinishedPerfab);
            _taskFinishedInstantce.transform.parent = this.transform;
            _taskFinishedInstantce.name = "RandomTaskFinishedInstantce";
            _taskFinishedInstantce.SetActive(false);

            _taskStartInstantce = (GameObject)Instantiate(_taskStartPerfab);
            _taskStartInstantce.transform.parent = this.transform;
            _taskStartInstantce.name = "RandomTaskStartInstantce";
            _taskStartInstantce.SetActive(false);
        }
        else
        {
            _RandomTaskPanel = GameObject.FindGameObjectWithTag("RandomTaskPanel");

            if (_RandomTaskPanel)
            {
                _RandomTaskPanel.SetActive(false);
            }

            Debug.Log("RandomTask ID=" + RM_Common.GameProperty.randomTaskId);
        }
    }

    IEnumerator DownloadAndCache()
    {
        //Wait for the Caching system to be ready
        while (!Caching.ready)
            yield return null;

        string path = "http://203.0.113.22/RM_AssetBundles/mission-box.unity3d";
        //Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
        using (WWW www = WWW.LoadFromCacheOrDownload(path, 2))
        {
            yield return www;

            AssetBundle bundle = www.assetBundle;

            //Load the Prefab from the AssetBundle.
            string AssetName = string.Empty;
            if (AssetName == string.Empty)
            {
                _taskInstantce = Instantiate(bundle.mainAsset) as GameObject;
            }
            else
            {
                _taskInstantce = Instantiate(bundle.Load(AssetName)) as GameObject;
            }
            _taskInstantce.name = "RandomTaskInstantce";
            _taskInstantce.SetActive(true);
            _taskInstantce.transform.parent = this.transform;

            float posx = 0;
            if (!_forTest)
            {
                posx = Random.Range((int)_randomTaskRatio.minAppearDistance, (int)_randomTaskRatio.maxAppearDistance);
            }
            else
            {
                posx = Random.Range(20, 50);
            }

            _taskInstantce.transform.position = new Vector3(posx, 3.2f, 0);

            //Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);

            _isInited = true;
        }
    }

    /// <summary>
    /// 获取随机任务配置信息。
    /// </summary> 
    private RM_Config.RandomMission GetRandomTask(byte id)
    {
        // Linear search; returns null when no mission has this id, which Start treats as no task.
        foreach (RM_Config.RandomMission randomMission in RM_Config.randomMissions)
        {
            if (randomMission.id == id)
            {
                return randomMission;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取随机任务的难度系数信息。
    /// </summary>  
    private RM_Config.RandomMissionMultiplier GetRandomTaskMultiplier(byte roleLevel)
    {
        foreach (RM_Config.RandomMissionMultiplier randomMissionMultiplier in RM_Config.randomMissionMultipliers)
        {
            if (randomMissionMultiplier.roleLevel == roleLevel)
            {
                return randomMissionMultiplier;
            }
        }

        return null;
    }

    /// <summary>
    /// 任务水位刷新机制出现距离的随机数系数。任务刚刷新时在distanceA-distanceB之间随机。
    /// </summary>  
    private RM_Config.RandomMissionRatio GetRandomTaskRatio()
    {
        RM_Config.RandomMissionRatio config = null;

        foreach (RM_Config.RandomMissionRatio randomMissionRatio in RM_Config.randomMissionRatios)
        {
            config = randomMissionRatio;
            return config;
        }

        return config;
    }

    /// <summary>
    /// 每一帧刷新，主要判断是否刷新任务，以及当前任务的进度。
    /// </summary>
    void Update()
    {
        if (!_isInited)
        {
            return;
        }

        if (!_gameManager.runner)
        {
            return;
        }

        // After completion nothing is updated again, so the finished text stays on screen.
        if (_randomTaskFinish)
        {
            return;
        }

        // The pickup object no longer exists, so the panel and this manager are switched off.
        if (!_taskInstantce)
        {
            _RandomTaskPanel.SetActive(false);

            gameObject.SetActive(false);
            return;
        }

        // Progress is tracked only after the player has touched the pickup.
        bool isTriggerd = _taskInstantce.GetComponent<RandomTask>()._taskTriggered;

        if (isTriggerd && _taskId != -1)
        {
            switch (_taskType)
            {
                case (int)RM_Config.QuestType.TYPE_DISTANCE_ONCE: //单次飞行距离达到（万里长征）
                    // Distance is multiplied by 3.1415926 before comparing, so goals for this type
                    // are in those scaled units.
                    float distance = _gameManager.runner.runnerProperty.distance * 3.1415926f;
                    UpdateTask(distance);
                    break;
                case (int)RM_Config.QuestType.TYPE_SCORE_ONCE: // 单局百米成绩
                    // Score here is the running score plus three times the distance.
                    UpdateTask(_gameManager.runner.runnerProperty.score + _gameManager.runner.runnerProperty.distance * 3);
                    break;
                case (int)RM_Config.QuestType.TYPDE_COIN_ONCE: // 单局收集金币
                    UpdateTask(_gameManager.runner.runnerProperty.coinGold);
                    break;
                case (int)RM_Config.QuestType.TYPE_JUMP_ONCE: // 单局跳跃次数
                    UpdateTask(_gameManager.runner.runnerProperty.jumpTimes);
                    break;
                case (int)RM_Config.QuestType.TYPE_ITEM_ONCE: // 拾取道具数量
                    // Every item kind counts once, so any mix of pickups reaches the goal.
                    uint count = _gameManager.runner.runnerProperty.itemBig +
                        _gameManager.runner.runnerProperty.itemCloud +
                        _gameManager.runner.runnerProperty.itemGoldCvt +
                        _gameManager.runner.runnerProperty.itemLife +
                        _gameManager.runner.runnerProperty.itemMagnet +
                        _gameManager.runner.runnerProperty.itemRush +
                        _gameManager.runner.runnerProperty.itemShield;
                    UpdateTask(count);
                    break;
                case (int)RM_Config.QuestType.TYPE_PETROL_ONCE: //单局撕纸条次数
                    UpdateTask(_gameManager.runner.runnerProperty.tearTimes);
                    break;
                case (int)RM_Config.QuestType.TYPE_MONSTER_ONCE: //撞怪类型打败怪兽的累加
                    // Big, blocker and small defeats are added together.
                    uint monsterCount = _gameManager.runner.runnerProperty.npcBig +
                       _gameManager.runner.runnerProperty.npcBlocker +
                       _gameManager.runner.runnerProperty.npcSmall;
                    UpdateTask(monsterCount);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 更新任务UI，主要包含任务开始处理、任务状态处理。
    /// </summary>
    private void UpdateTask(float number)
    {
        // The first value seen becomes the baseline, so only what happens after the pickup counts
        // toward the goal.
        if (!_taskStart)
        {
            _taskStart = true;
            _gameManager.randomTaskStart = _taskStart;

            _taskInstantce.SetActive(false);

            _startParam = number;

            StartTaskPanel();
        }
        else
        {
            if (_taskStart)
            {
                // Slides the panel in by 10 units per frame until its x reaches 0, then shows the
                // inner task node; y and z are reset to 0.
                if (_RandomTaskPanel.transform.localPosition.x > 0)
                {
                    _RandomTaskPanel.transform.localPosition = new Vector3(_RandomTaskPanel.transform.localPosition.x - 10, 0, 0);
                }
                else
                {
                    _RandomTaskPanel.transform.FindChild("RandomTask").gameObject.SetActive(true);
                }
            }

            _currentParam = number;

            // The goal is param1 times the multiplier, truncated, e.g. 100 × 1.5 = 150; any
            // fractional part is dropped.
            if (_currentParam - _startParam >= (int)(_randomTask.param1 * _randomTaskMultiplier.conditionMultiplier))
            {
                FinishedTaskPanel();
            }
            else
            {
                UpdateTaskPanel();
            }
        }
    }

    /// <summary>
    /// 随机任务开始之前，设置任务标题，显示任务开始标记，并播放相应的动画。
    /// </summary>
    private void StartTaskPanel()
    {
        string content = AccessoryMethod.conditionInfo(_randomTask.questType, _randomTask.isAccumulate,
            (uint)(_randomTask.param1 * _randomTaskMultiplier.conditionMultiplier), (byte)_randomTask.param2);
        // Removes the first two characters when the text contains "单局", so the per-run word is not
        // shown on the panel.
        if (content.Contains("单局"))
        {
            content = content.Substring(2);
        }
        _taskInstantce.GetComponent<RandomTask>().SetLabelText(content);

        if (_taskStartInstantce)
        {
            _taskStartInstantce.SetActive(true);
        }

        StartCoroutine(StartedTask());
    }

    /// <summary>
    /// 更新任务状态的进度值。
    /// </summary>
    private void UpdateTaskPanel()
    {
        // Shows gained/goal, e.g. "进度:37/150".
        string status = "进度:" + ((int)(_currentParam - _startParam)).ToString() + "/" +
            ((int)(_randomTask.param1 * _randomTaskMultiplier.conditionMultiplier)).ToString();

        _taskInstantce.GetComponent<RandomTask>().SetLabelText2(status);
    }

    /// <summary>
    /// 完成任务开始变更任务状态，并设置任务完成Label信息，播放任务完成的相应动画。
    /// </summary> 
    private void FinishedTaskPanel()
    {
        _randomTaskFinish = true;
        // Recorded on the runner's properties as 1 when the goal is met; Update stops afterwards,
        // so this happens once.
        _gameManager.runner.runnerProperty.randomTaskFinish = 1;

        string status = "任务完成";
        _taskInstantce.GetComponent<RandomTask>().SetLabelText2(status);

        // Takes two characters from index 5 of that string as the reward caption; the string must
        // be at least 7 characters long.
        string content = RM_Config.charStrings[114].characterString.Substring(5, 2) + ":";
        // Only the first award matching this task id is shown; reward types other than coin,
        // diamond and big skill add no text.
        foreach (RM_Config.Award award in RM_Config.awards)
        {
            if (award.type == (byte)RM_Config.RewardStyle.REWARD_TASK
                && award.param == RM_Common.GameProperty.randomTaskId)
            {
                string rewardInfo = string.Empty;
                switch (award.rewardType1)
                {
                    // 1.金币
                    case (byte)RM_Config.ItemType1.ITEM_COIN:
                        rewardInfo = RM_StringEnum.text(StringEnum.Coins) + "x" + award.rewardAmount1.ToString();
                        break;
                    // 2.钻石
                    case (byte)RM_Config.ItemType1.ITEM_DIAMOND:
                        rewardInfo = RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.rewardAmount1.ToString();
                        break;
                    // 7.大招
                    case (byte)RM_Config.ItemType1.ITEM_BIG_SKILL:
                        rewardInfo = RM_ItemProperty.GetItemConfig((byte)award.rewardParam1).Name + "x" + award.rewardAmount1.ToString();
                        break;
                }
                content += rewardInfo;

                break;
            }
        }

        _taskInstantce.GetComponent<RandomTask>().SetLabelText(content);

        if (_taskFinishedInstantce)
        {
            _taskFinishedInstantce.SetActive(true);
        }

        StartCoroutine(FinishedTask());
    }

    /// <summary>
    /// 任务开始标记持续1.5s，携程处理。
    /// </summary> 
    private IEnumerator StartedTask()
    {
        yield return new WaitForSeconds(1.5f);

        if (_taskStartInstantce)
        {
            // The marker is destroyed, not hidden, so it can show only once per run.
            Destroy(_taskStartInstantce);
        }
    }

    /// <summary>
    /// 任务完成标记持续1.5s，携程处理。
    /// </summary> 
    private IEnumerator FinishedTask()
    {
        yield return new WaitForSeconds(1.5f);

        if (_taskFinishedInstantce)
        {
            Destroy(_taskFinishedInstantce);
        }
    }

    void OnDestroy()
    {
    }
}
