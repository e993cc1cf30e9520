/*
 * Daily task dialog with five steps. On start it requests the player's progress; the reply (step
 * byte, task id byte, uint32 progress) is stored in RM_Common.UserProperty and drawn by
 * showTaskInfo. For the current step, showTaskInfo shows the condition, the progress ratio and the
 * rewards. While drawing the rewards, showAwards caches the coin, diamond and item amounts in
 * fields. Claiming sends a TASK request; its reply has the same layout, and the cached amounts are
 * then added to the player before the next step is drawn. A step above 5 means every step is done.
 */
using UnityEngine;

public class TaskDialogController : Dialog {

    public GameObject taskStepLabel;
    public UISlider taskSliderBar;
    public GameObject getButton;
    private UIButton mGetButton;
    public GameObject closeButton;
    public UIAtlas allMeterial,Equipments;

    private byte taskId;
    private byte taskStep;
    /// <summary>
    /// Raw progress toward the current step's target, compared with questN to get the bar ratio.
    /// </summary>
    private uint tasksCourse;

    public GameObject taskInfo; //0
    public GameObject taskCourseBar;    //2
    public GameObject taskReward;

    private RM_Config.EveryDayTask mTask;

    /// <summary>
    /// Filled by showAwards for the step on screen and added to the player when a claim succeeds,
    /// so these must not be reset between drawing and claiming.
    /// </summary>
    private uint coinAward;
    private uint diamondAward;

    /// <summary>
    /// Holds only one item reward; if a step lists two item rewards, the later one is the one
    /// credited.
    /// </summary>
    private byte itemId;
    private uint itemCount;

	// Use this for initialization
	void Start () {
        if (closeButton != null)
        {
            setButtonListener(closeButton, close);
        }
        setButtonListener(getButton, getTaskReward);

        //绑定任务按钮enabled的UIButton组件
        mGetButton = getButton.GetComponent<UIButton>();

        getTaskCourse();
	}

    public void hideEveryDayTask()
    {
        gameObject.SetActive(false);
    }

    public void showEveryDayTask()
    {
        gameObject.SetActive(true);
    }

    private void getTaskCourse()
    {
        Waiting.instance.StartWaiting();
        // Nothing is written into the buffer; its data array is sent as the request body.
        RM_ByteBuffer bi = new RM_ByteBuffer(256);

        RM_Common.NetworkManager.SendPacket((int)OpCode.TASK_PROGRESS, bi.data, courseCallback);
    }

    private void courseCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);

        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }

        RM_ByteBuffer bi = new RM_ByteBuffer(content.Length);
        bi.writeBytes(content, 0, uint.MaxValue);

        // The fields must be read in this order: step, task id, then progress.
        byte c_taskStep = bi.readUInt8();
        byte c_taskId = bi.readUInt8();
        uint c_tasksCourse = bi.readUInt32();

        RM_Common.UserProperty.tasksStep = c_taskStep;
        RM_Common.UserProperty.tasksId = c_taskId;
        RM_Common.UserProperty.tasksCourse = c_tasksCourse;

        showTaskInfo();
    }

    //item close
    private void close(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        Destroy(gameObject);
    }

    private void getTaskReward(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        Waiting.instance.StartWaiting();
        RM_ByteBuffer bi = new RM_ByteBuffer(256);
        // The single byte written here is the whole request body of the claim.
        bi.writeUInt8(3);

        RM_Common.NetworkManager.SendPacket((int)OpCode.TASK, bi.data, taskCallback);
    }

    private void taskCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);

        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }

        RM_ByteBuffer bi = new RM_ByteBuffer(content.Length);
        bi.writeBytes(content, 0, uint.MaxValue);

        byte c_taskStep = bi.readUInt8();
        byte c_taskId = bi.readUInt8();
        uint c_tasksCourse = bi.readUInt32();

        RM_Common.UserProperty.tasksStep = c_taskStep;
        RM_Common.UserProperty.tasksId = c_taskId;
        RM_Common.UserProperty.tasksCourse = c_tasksCourse;

        // The new progress is also copied into RM_GlobalData.myTask, which the activity check
        // below reads.
        RM_GlobalData.myTask.taskId = RM_Common.UserProperty.tasksId;
        RM_GlobalData.myTask.taskStep = RM_Common.UserProperty.tasksStep;
        RM_GlobalData.myTask.taskCourse = RM_Common.UserProperty.tasksCourse;


        // These amounts were cached by showAwards for the step just claimed; crediting them before
        // showTaskInfo runs again matters, because showTaskInfo clears and replaces them with the
        // next step's rewards.
        RM_Common.UserProperty.coin += coinAward;
        RM_Common.UserProperty.diamond += diamondAward;

        string tips = RM_StringEnum.text(StringEnum.YouGot) + "\n";
        if (coinAward != 0)
        {
            tips += RM_StringEnum.text(StringEnum.Coins) + "x" + coinAward + "  ";
        }
        if (diamondAward != 0)
        {
            tips += RM_StringEnum.text(StringEnum.Diamonds) + "x" + diamondAward + "  ";
        }

        if (itemId != 0)
        {
            tips += RM_ItemProperty.GetItemConfig(itemId).Name + "x" + itemCount.ToString();
            // The item count is increased in place on the item returned by GetItem; the cast to
            // int is applied to itemCount.
            RM_ItemProperty.GetItem(itemId).itemCount += (int)itemCount;
        }
        RM_MessageBoxManager.showTextMessageBox(tips, 0);
        
        showTaskInfo();
        // When the dialog sits inside the PrepareFight screen, that screen's TaskInfo is refreshed
        // too.
        if (transform.parent.name.CompareTo("PrepareFight(Clone)") == 0)
        {
            transform.parent.GetComponent<TaskInfo>().taskInfo();
        }

        //判断活动是否完成
        if (RM_GlobalData.myTask.taskStep > 5)
        {
            RM_GlobalData.actTaskFinished = true;
        }
      
    }

    private void showTaskInfo()
    {
        taskId = RM_Common.UserProperty.tasksId;
        taskStep = RM_Common.UserProperty.tasksStep;
        tasksCourse = RM_Common.UserProperty.tasksCourse;

        mTask = RM_TaskProperty.GetConfigTask(taskId);

        // Steps above 5 show the cleared text, hide the claim button and rewards, and pin the
        // display at step 5 and 100%.
        if (taskStep > 5)
        {
            taskInfo.GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.MissionClear);
            getButton.SetActive(false);
            taskReward.SetActive(false);
            taskStepLabel.GetComponent<UILabel>().text = "5";
            taskSliderBar.value = 1;
            taskCourseBar.transform.FindChild("PercentLabel").GetComponent<UILabel>().text = "100%";
        }
        else
        {
            taskStepLabel.GetComponent<UILabel>().text = string.Empty + taskStep;
            float currentValue = 0;
            switch (taskStep)
            {
                case 1:
                    taskInfo.GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(mTask.questType, mTask.isAccumulate, mTask.quest1, 0);
                    // Ratio of progress to the step target. For example, 30 of 60 gives 0.5, shown
                    // as "50%"; progress past the target gives a ratio above 1, which the percent
                    // label shows unclamped, such as "120%".
                    currentValue = (float)(tasksCourse) / (float)mTask.quest1;
                    break;

                case 2:
                    taskInfo.GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(mTask.questType, mTask.isAccumulate, mTask.quest2, 0);
                    currentValue = (float)(tasksCourse) / (float)mTask.quest2;
                    break;

                case 3:
                    taskInfo.GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(mTask.questType, mTask.isAccumulate, mTask.quest3, 0);
                    currentValue = (float)(tasksCourse) / (float)mTask.quest3;
                    break;

                case 4:
                    taskInfo.GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(mTask.questType, mTask.isAccumulate, mTask.quest4, 0);
                    currentValue = (float)(tasksCourse) / (float)mTask.quest4;
                    break;

                case 5:
                    taskInfo.GetComponent<UILabel>().text = AccessoryMethod.conditionInfo(mTask.questType, mTask.isAccumulate, mTask.quest5, 0);
                    currentValue = (float)(tasksCourse) / (float)mTask.quest5;
                    break;

                default:
                    break;
            }
            taskCourseBar.GetComponent<UISlider>().value = currentValue;
            taskCourseBar.transform.FindChild("PercentLabel").GetComponent<UILabel>().text = Mathf.Round(currentValue * 100) + "%";

            // Reward configs for the steps are numbered from 15, so step 1 uses 15 and step 5 uses
            // 19.
            showAwards(taskReward.transform, AccessoryMethod.findRewardConfig((short)(14 + taskStep), 0));

            // The claim button is live only when taskSliderBar reads exactly 1; otherwise its
            // collider is off too, so clicks do nothing, and it gets the dimmed sprite and brown
            // text.
            if (taskSliderBar.value == 1)
            {
                mGetButton.enabled = true;
                getButton.GetComponent<BoxCollider>().enabled = true;
                getButton.transform.GetChild(0).GetComponent<UISprite>().spriteName = "zcasd";
            }
            else
            {
                mGetButton.enabled = false;
                getButton.GetComponent<BoxCollider>().enabled = false;
                getButton.transform.GetChild(0).GetComponent<UISprite>().spriteName = "zcasd1";
                getButton.transform.GetChild(1).GetComponent<UILabel>().color = new Vector4(0.52f, 0.26f, 0f, 1);

            }
        }
    }

    /// <summary>
    /// Each reward array is read as [type, id, amount]. At most two rewards are drawn, into child
    /// slots named "1" and "2", and any extra ones are ignored. The cached award fields are zeroed
    /// first, so a step with no coin, diamond or item reward credits nothing for that kind.
    /// </summary>
    private void showAwards(Transform t, System.Collections.Generic.List<uint[]> mRewards)
    {
        UISprite icon;
        UILabel label;

        coinAward = 0;
        diamondAward = 0;
        itemId = 0;
        itemCount = 0;

        int j = 1;

        // Slots are shown or hidden by count before filling, so a step with one reward hides slot
        // 2.
        for (int i = 0; i < 2; ++i)
        {
           if (i < mRewards.Count)
            {
                //显示奖励
                t.FindChild(string.Empty + (i + 1)).gameObject.SetActive(true);
            }
            else
            {
                //隐藏空奖励
                t.FindChild(string.Empty + (i + 1)).gameObject.SetActive(false);
            }
        }

        foreach (uint[] l in mRewards)
        {
            // j starts at 1, so this stops after the second reward.
            if (j >= 3)
            {
                return;
            }

            icon = t.FindChild(string.Empty + j).FindChild("Ico").GetComponent<UISprite>();
            label = t.FindChild(string.Empty + j).FindChild("Label").GetComponent<UILabel>();

            switch (l[0])
            {
                case 1:
                    icon.atlas = allMeterial;
                    icon.spriteName = "C1";
                    coinAward = l[2];
                    label.text = "x" + l[2];
                    break;

                case 2:
                    icon.atlas = allMeterial;
                    icon.spriteName = "D1";
                    // The diamond amount is scaled by the VIP multiple and truncated. For example,
                    // 10 × 1.5 gives 15, and 3 × 1.5 gives 4.
                    diamondAward = (uint)(l[2] * RM_VIPAddition.getDailyTaskRewardMultiple());
                    label.text = "x" + diamondAward;
                    break;

                // Types 4, 5 and 6 change only the icon; nothing is cached for them and their
                // label text is not updated.
                case 4:
                    icon.atlas = allMeterial;
                    icon.spriteName = "energied1";
                    break;
                case 5:
                    icon.atlas = allMeterial;
                    icon.spriteName = "EXP";
                    break;
                case 6:
                    icon.atlas = allMeterial;
                    icon.spriteName = "gift";
                    break;
                case 7:
                    icon.atlas = Equipments;
                    icon.spriteName = "Item" + l[1];
                    itemId = (byte)l[1];
                    label.text = "x" + l[2];
                    itemCount = l[2];
                    break;
                // Equipment rewards are shown but not cached, so taskCallback does not credit
                // them.
                case 9:
                    icon.atlas = Equipments;
                    icon.spriteName = "Eqp" + l[1];
                    label.text = "x" + l[2];
                    break;
            }
            icon.MakePixelPerfect();
            // The scale is applied after MakePixelPerfect, which resets the sprite to native size,
            // so every icon ends at 80% of that size.
            t.FindChild(string.Empty + j).FindChild("Ico").localScale = new Vector3(0.8f,0.8f,1f);
            ++j;
        }
    }
}
