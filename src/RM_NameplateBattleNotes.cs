using UnityEngine;

/// <summary>
/// 音符控制器
/// </summary>
public class RM_NameplateBattleNotes : MonoBehaviour
{
	/// <summary>
	/// Notes direction.
	/// </summary>
    public enum NoteDirection
    {
        /// <summary>
        /// NONE marks an empty slot. countNotes treats the first NONE as the end of input, and
        /// target slots past the chosen count stay NONE.
        /// </summary>
        NONE,
        LEFT,
        RIGHT,
        UP,
        DOWN,
    }

    /// <summary>
    /// 当前音符区域
    /// </summary>
    public RM_NameplateBattleNote[] notes;

	/// <summary>
	/// 成功输入音符动画
	/// </summary>
    public GameObject rightFx;
	
    /// <summary>
    /// 惩罚用时
    /// </summary>
    public float punishTime = 0.2f;

	/// <summary>
	/// 惩罚用时,时间为0时可以清空音符
	/// </summary>
    private float currentPunishTime;

    /// <summary>
    /// 内部状态
    /// </summary>
    private RM_NameplateBattlePanel battlePanel;
    /// <summary>
    /// Left uses the prefab's own scale. Right is the same scale with x negated, which mirrors the
    /// sprite instead of rotating it.
    /// </summary>
    private Vector3 noteLeftScale;
    private Vector3 noteRightScale;
    private Quaternion qRight;
    private Quaternion qLeft;
    private Quaternion qUP;
    private Quaternion qDOWN;

	/// <summary>
	/// 目标音符
	/// </summary>
    private NoteDirection[] targetNoteArray;

	/// <summary>
	///输入音符 
	/// </summary>
    private NoteDirection[] inputNoteArray;

	/// <summary>
	/// 临时音符数据
	/// </summary>
    private NoteDirection[] tempNoteArray;
	
	/// <summary>
	/// 全局游戏模式
	/// </summary>
    private RM_GlobalData.GameModeEnum GameMode;

    private void Awake()
    {
        // Requires at least one note. All three arrays take the length of notes, so an index valid
        // in one is valid in the others.
        noteLeftScale = notes[0].transform.localScale;
        noteRightScale = new Vector3(noteLeftScale.x * -1, noteLeftScale.y, noteLeftScale.z);

        qRight = Quaternion.AngleAxis(135, Vector3.forward);
        qLeft = Quaternion.AngleAxis(45, Vector3.forward);
        qUP = Quaternion.AngleAxis(-45, Vector3.forward);
        qDOWN = Quaternion.AngleAxis(-135, Vector3.forward);

        targetNoteArray = new NoteDirection[notes.Length];
        inputNoteArray = new NoteDirection[notes.Length];
        tempNoteArray = new NoteDirection[notes.Length];
        
        // The parent object must carry the panel, whose pause flag gates the penalty countdown.
        battlePanel = this.gameObject.transform.parent.GetComponent<RM_NameplateBattlePanel>();
    }
    void Start()
    {
        // Cached once and used by showNotes and clearNotes, while randomNotes reads the manager's
        // mode at call time.
        GameMode = RM_GameManager.instance.GameMode;
    }

    void Update()
    {
		//惩罚用时清空音符
        if (battlePanel.IsPause == false && currentPunishTime > 0)
        {
            currentPunishTime -= Time.deltaTime;
            if (currentPunishTime <= 0)
            {
                currentPunishTime = 0;
                clearNotes(inputNoteArray);
            }
        }

        // Redrawn every frame from the arrays, so changing them needs no other refresh.
        showNotes();
    }

    /// <summary>
    /// 显示音符
    /// </summary>
    private void showNotes()
    {
        NoteDirection target;
        for (int i = 0; i < notes.Length; ++i)
        {
            target = targetNoteArray[i];

            switch (target)
            {
                case NoteDirection.NONE:
                    notes[i].SetActive(false);
                    break;
                case NoteDirection.LEFT:
                    notes[i].SetActive(true);
                    // Two-button modes tell left from right by mirroring. Other modes rotate the
                    // note to one of four angles 90 degrees apart.
                    if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx1 || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
                    {
                        notes[i].transform.localScale = noteLeftScale;
                    }
                    else
                    {
                        notes[i].transform.rotation = qLeft;
                    }
                    break;
                case NoteDirection.RIGHT:
                    notes[i].SetActive(true);
                    if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx1 || GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
                    {
                        notes[i].transform.localScale = noteRightScale;
                    }
                    else
                    {
                        notes[i].transform.rotation = qRight;
                    }
                    break;
                case NoteDirection.UP:
                    notes[i].SetActive(true);
                    notes[i].transform.rotation = qUP;
                    break;
                case NoteDirection.DOWN:
                    notes[i].SetActive(true);
                    notes[i].transform.rotation = qDOWN;
                    break;
            }

            // Nothing entered shows Normal, a match shows Right, anything else Wrong. A wrong note
            // stays visible until the penalty clears it.
            if (inputNoteArray[i] == NoteDirection.NONE)
            {
                notes[i].Show(RM_NameplateBattleNote.STATE.Normal);
            }
            else if (inputNoteArray[i] == targetNoteArray[i])
            {
                notes[i].Show(RM_NameplateBattleNote.STATE.Right);
            }
            else
            {
                notes[i].Show(RM_NameplateBattleNote.STATE.Wrong);
            }
        }
    }

    /// <summary>
    /// 音符按下处理
    /// </summary>
    public void PushLeftNote()
    {
        // Presses are ignored during the penalty. The note goes into the first empty slot, and
        // once every slot is filled further presses do nothing.
        if (currentPunishTime > 0)
        {
            return;
        }

        int num = countNotes(inputNoteArray);
        if (num < inputNoteArray.Length)
        {
            inputNoteArray[num] = NoteDirection.LEFT;
            if (noteMatchCheck(num))
            {
                completeNotesCheck();
            }
        }
    }
    /// <summary>
    /// Same as PushLeftNote with a different direction.
    /// </summary>
    public void PushRightNote()
    {
        if (currentPunishTime > 0)
        {
            return;
        }

        int num = countNotes(inputNoteArray);
        if (num < inputNoteArray.Length)
        {
            inputNoteArray[num] = NoteDirection.RIGHT;
            if (noteMatchCheck(num))
            {
                completeNotesCheck();
            }
        }
    }
    public void PushUpNote()
    {
        if (currentPunishTime > 0)
        {
            return;
        }

        int num = countNotes(inputNoteArray);
        if (num < inputNoteArray.Length)
        {
            inputNoteArray[num] = NoteDirection.UP;
            if (noteMatchCheck(num))
            {
                completeNotesCheck();
            }
        }
    }
    public void PushDownNote()
    {
        if (currentPunishTime > 0)
        {
            return;
        }

        int num = countNotes(inputNoteArray);
        if (num < inputNoteArray.Length)
        {
            inputNoteArray[num] = NoteDirection.DOWN;
            if (noteMatchCheck(num))
            {
                completeNotesCheck();
            }
        }
    }

    /// <summary>
    /// 音符比对
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    private bool noteMatchCheck(int position)
    {
        // A wrong note starts the penalty and skips the completion check. The input is left in
        // place so showNotes can mark it.
        if (inputNoteArray[position] != targetNoteArray[position])
        {
            currentPunishTime = punishTime;
            RM_SoundManager.PlaySound("fangkuai", false);
            return false;
        }

        rightFx.transform.position = notes[position].transform.position;
        rightFx.SetActive(true);
        RM_SoundManager.PlaySound("ClipBonus", false);

        return true;
    }

    /// <summary>
    /// 音符比对
    /// </summary>
    private void completeNotesCheck()
    {
        // Compares whole arrays. With 4 slots and noteCount 2 the target is [LEFT, UP, NONE,
        // NONE], and it matches after two correct presses because the unused input slots are NONE
        // too.
        if (isSameNotes(inputNoteArray, targetNoteArray))
        {
            if(OnNotesMatch != null)
            {
                OnNotesMatch(true);
            }
        }
    }

    /// <summary>
    /// 随机音符
    /// </summary>
    /// <param name="noteCount"></param>
    public void RandomNotes(int noteCount)
    {
        // Input is cleared first so an old attempt cannot match the new target.
        clearNotes(inputNoteArray);
        clearNotes(tempNoteArray);

        // Rerolls until the sequence differs from the previous target, so a round never repeats
        // the last one. noteCount must be at least 1, since an all-NONE draw can equal a target
        // that was never set.
        while (true)
        {
            randomNotes(tempNoteArray, noteCount);

            if (!isSameNotes(tempNoteArray, targetNoteArray))
            {
                copyNotes(tempNoteArray, targetNoteArray);
                break;
            }
        }
    }

    #region mothod
    private int countNotes(NoteDirection[] target)
    {
        int num = 0;
        for (; num < target.Length; ++num )
        {
            if(target[num] == NoteDirection.NONE) break;
        }

        return num;
    }
    /// <summary>
    /// Walks only a's length, so b must be at least as long.
    /// </summary>
    private bool isSameNotes(NoteDirection[] a, NoteDirection[] b)
    {
        for(int i = 0; i < a.Length; ++i)
        {
            if(a[i] != b[i])
            {
                return false;
            }
        }

        return true;
    }
    private void clearNotes(NoteDirection[] target)
    {
        for (int i = 0; i < target.Length; ++i)
        {
            if (GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx4)
            {
                switch (target[i])
                {
                    case NoteDirection.UP:
                        notes[i].transform.Rotate(new Vector3(0, 0, 45));
                        break;

                    case NoteDirection.DOWN:
                        notes[i].transform.Rotate(new Vector3(0, 0, 135));
                        break;

                    case NoteDirection.RIGHT:
                        notes[i].transform.Rotate(new Vector3(0, 0, -135));
                        break;

                    case NoteDirection.LEFT:
                        notes[i].transform.Rotate(new Vector3(0, 0, -45));
                        break;
                }
            }
            target[i] = NoteDirection.NONE;
        }
    }

    
    private void randomNotes(NoteDirection[] target, int count)
    {
        // A count above the slot count is clamped. Slots past count are left untouched, so
        // RandomNotes clears them to NONE beforehand.
        if (count > target.Length)
        {
            count = target.Length;
        }
        for (int i = 0; i < count; ++i)
        {
            if (RM_GameManager.instance.GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx1 || RM_GameManager.instance.GameMode == RM_GlobalData.GameModeEnum.BATTLEMODEx2)
            {
                // Two-button modes draw only LEFT or RIGHT at even odds, and other modes draw each
                // of four directions at one in four. The integer Random.Range excludes its
                // maximum, so (0, 2) gives 0 or 1.
                target[i] = (Random.Range(0, 2) == 0) ? NoteDirection.LEFT : NoteDirection.RIGHT;
            }
            else
            {
                int value = Random.Range(0, 4);
                switch (value)
                {
                    case 0:
                        target[i] = NoteDirection.LEFT;
                        break;
                    case 1:
                        target[i] = NoteDirection.RIGHT;
                        break;
                    case 2:
                        target[i] = NoteDirection.UP;
                        break;
                    default:
                        target[i] = NoteDirection.DOWN;
                        break;
                }
            }
        }
    }

    private void copyNotes(NoteDirection[] source, NoteDirection[] target)
    {
        for(int i = 0; i < source.Length; ++i)
        {
            target[i] = source[i];
        }
    }

    #endregion

    #region delegate
    /// <summary>
    /// This class raises it only with true.
    /// </summary>
    public delegate void NotesMatchDelegate(bool match);
    public NotesMatchDelegate OnNotesMatch;
    #endregion
}
