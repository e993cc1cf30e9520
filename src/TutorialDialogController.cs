/*
 * Drives the step-by-step tutorial. RM_GlobalData.tutorialState selects a group of TutorialText
 * rows by the leading digits of their ids, and the group is handed to the mTutorialView on a
 * dialog this component builds under itself. On a level-up, UpdateTutorialState jumps the state to
 * the tutorial tied to the new level. When a group's steps run out, the view calls
 * completeTutorial, which reports and advances the state and may start the next group at once.
 * Once the state passes the group of the last configured text, endTutorial is set.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class TutorialDialogController : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake; a later instance's Awake overwrites it.
	/// </summary>
	public static TutorialDialogController Instance;
	
    // 유저가 레벨 업 해서 처음 해당 튜토리얼에 도달하면 튜토리얼 처리

    private bool _ongoing = false;  // 이어서 처리.
	
	public bool ongoing {
        get {
            return _ongoing;
        }
    }
    
    public bool endTutorial = false;
    /// <summary>
    /// Group number of the final tutorial text; any state above it means the tutorial is over.
    /// </summary>
    private byte endTutorialState = 0;
    
    GameObject mDialog = null;
    private Dictionary<int, RM_Config.TutorialText> tutorialText = null;
	
	private List<RM_Config.TutorialText> currentTutorial;
	void Awake()
	{
        Instance = GetComponent<TutorialDialogController>();
        getEndTutorialState();
        // Returning here leaves mDialog and tutorialText unset; doTutorial checks endTutorial
        // before touching the dialog.
        if (RM_GlobalData.tutorialState > endTutorialState) {
            endTutorial = true;
            return ;
        }
        mDialog = (GameObject)GameObject.Instantiate(Resources.Load("Dialog/TutorialDialog"));
        mDialog.transform.parent = this.transform;
        mDialog.transform.localScale = Vector3.one;
        mDialog.transform.localPosition = Vector3.zero;
        mDialog.SetActive(false);
	    
        tutorialText = new Dictionary<int, RM_Config.TutorialText>();
        for (int i = 0; i < RM_Config.tutorialTexts.Length; i++) {
            // Dictionary.Add throws on a repeated key, so the text ids must be unique.
            tutorialText.Add(RM_Config.tutorialTexts[i].id,RM_Config.tutorialTexts[i]);
        }
    }
	
    void Start()
    {
        if (endTutorial) {
            return ;
        }
        initCurrentTutorial();
    }
	
    
    public bool UpdateTutorialState()
    {
        bool flag = false;
        // Each case handles one player level and reads userLevelUps at index level minus one. The
        // state only jumps forward, to that row's tutorialId, while it has not yet passed it.
        // Levels 10, 11, 20 and any level without a case start nothing and return false.
        switch (System.Convert.ToInt32(RM_Common.UserProperty.level)) {
        case 1:
            // At level 1 the state is not moved; the current group only starts when the state is
            // exactly 4.
            if (RM_GlobalData.tutorialState == 4) {
                flag = true;
                initCurrentTutorial();
                doTutorial();
            }
            break;
        case 2:
            if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[1].tutorialId) {
                flag = true;
                RM_GlobalData.tutorialState = RM_Config.userLevelUps[1].tutorialId;
                initCurrentTutorial();
                doTutorial();
            }
            break;
        case 3:
            if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[2].tutorialId) {
                flag = true;
                RM_GlobalData.tutorialState = RM_Config.userLevelUps[2].tutorialId;
                initCurrentTutorial();
                doTutorial();
            }
            break;
        case 4:
            if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[3].tutorialId) {
                flag = true;
                RM_GlobalData.tutorialState = RM_Config.userLevelUps[3].tutorialId;
                initCurrentTutorial();
                doTutorial();
            }
            break;
        case 5:
            if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[4].tutorialId) {
                flag = true;
                RM_GlobalData.tutorialState = RM_Config.userLevelUps[4].tutorialId;
                initCurrentTutorial();
                doTutorial();
            }
            break;
        case 7:
            if (RM_GlobalData.tutorialState <= RM_Config.userLevelUps[6].tutorialId) {
                flag = true;
                RM_GlobalData.tutorialState = RM_Config.userLevelUps[6].tutorialId;
                initCurrentTutorial();
                doTutorial();
            }
            break;
        case 10:
            break;
        case 11:
		    break;
        case 20:
            break;
		default:
            break;
        }
        return flag;
    }
	
	public void doTutorial()
	{
        if (endTutorial) {
            return ;
        }
        
	    // 任务3指引时， 判断任务完成情况
        if (RM_GlobalData.tutorialState == 6 && TaskTool.getMainTaskData(3) != null) {
	        // While task 3 exists, group 6 runs only once task 3 is finished and tasks 1 and 2 are
	        // gone; otherwise nothing is shown and _ongoing is left as it was.
	        if (!(TaskTool.getMainTaskData(3).isFinished && TaskTool.getMainTaskData(1) == null && TaskTool.getMainTaskData(2) == null)) {
                return ;
            }
        }
        
        if (Application.loadedLevelName.Equals("MainScene") && GameObject.Find("_MainScene_RightMenu(Clone)") != null) {
            GameObject.Find("_MainScene_RightMenu(Clone)").transform.FindChild("RunningButton").GetChild(1).gameObject.SetActive(false);
        }

	    _ongoing = true;
		mDialog.SetActive(true);
	    // The group is built lazily if no list has been loaded yet.
	    if (currentTutorial == null) {
            initCurrentTutorial();
        }
		
		mDialog.GetComponent<mTutorialView>().showTutorial(currentTutorial);
	}
	
    /// <summary>
    /// Lets a caller supply its own list of steps in place of the id-derived group and shows it at
    /// once.
    /// </summary>
    public void initCurrentTutorial(List<RM_Config.TutorialText> tutorial)
	{
		currentTutorial = tutorial;
        doTutorial();
	}
	
	public void initCurrentTutorial()
	{
        // Marks the tutorial finished once the state passes the last group; this check is also
        // what ends the recursion below.
        if (RM_GlobalData.tutorialState > endTutorialState) {
            endTutorial = true;
            return ;
        }
        // Below state 10, a five-digit id's first digit names its group, so state 3 picks 31002.
        // From 10 upward, a six-digit id's first two digits do, so state 12 picks 120001.
        if (RM_GlobalData.tutorialState < 10) {
            currentTutorial = new List<RM_Config.TutorialText>();
            foreach (RM_Config.TutorialText tt in RM_Config.tutorialTexts) {
                if (tt.id < 100000 && tt.id > 10000 && int.Parse(tt.id.ToString().Substring(0,1)) == RM_GlobalData.tutorialState) {
                    currentTutorial.Add(tt);
                }
            }
        }
        else {
            currentTutorial = new List<RM_Config.TutorialText>();
            foreach (RM_Config.TutorialText tt in RM_Config.tutorialTexts) {
                if (tt.id > 100000 && int.Parse(tt.id.ToString().Substring(0,2)) == RM_GlobalData.tutorialState) {
                    currentTutorial.Add(tt);
                }
            }
        }
        if(currentTutorial.Count == 0)
        {
            //跳过prologue
            RM_GlobalData.tutorialState ++;
            // An empty group is skipped by bumping the state and retrying, so the state settles on
            // the first non-empty group or goes past the last one.
            initCurrentTutorial();
        }
	}

    public void completeTutorial() 
    {
		_ongoing = false;
		mDialog.SetActive(false);
        // During group 3, while task 1 exists unfinished, the state is neither advanced nor
        // reported.
        if (RM_GlobalData.tutorialState == 3 && TaskTool.getMainTaskData(1) != null && !TaskTool.getMainTaskData(1).isFinished) {
            return ;
        }
        // When the state equals the tutorialId of the level-5 row, it is left unchanged here and
        // nothing is reported.
        if (RM_GlobalData.tutorialState != RM_Config.userLevelUps[4].tutorialId) {
            // The server is sent state+1 before the local value is incremented, so both end on the
            // same number.
            AccessoryMethod.returnTutorialStateRequest ((ushort)(RM_GlobalData.tutorialState+1));
            Debug.LogWarning("Tutorial " + RM_GlobalData.tutorialState+ "Complete!");
            RM_GlobalData.tutorialState ++;
            Debug.Log("tutorialState"+RM_GlobalData.tutorialState);
            initCurrentTutorial();
            // 任务3指引时， 判断任务完成情况
            if (RM_GlobalData.tutorialState == 6 && TaskTool.getMainTaskData(3) != null) {
                // Group 6 does not start by itself while task 3 exists unfinished.
                if (!TaskTool.getMainTaskData(3).isFinished) {
                    return ;
                }
            }
            if (RM_GlobalData.tutorialState == 2) {
                doTutorial();
            }
            else if (RM_GlobalData.tutorialState >= 5 && RM_GlobalData.tutorialState < 7) {
                doTutorial();
            }
            else if (RM_GlobalData.tutorialState == RM_Config.userLevelUps[1].tutorialId + 1) {
                // Only groups 2, 5, 6 and the one right after the level-2 row's tutorialId start
                // automatically; any other group waits for doTutorial or UpdateTutorialState to be
                // called.
                doTutorial();
            }
        }
    }
    
    /// <summary>
    /// Searches the config array linearly rather than the tutorialText dictionary, and returns null
    /// for an unknown id.
    /// </summary>
    public RM_Config.TutorialText getTutorialText(int id)
    {
        foreach (RM_Config.TutorialText tt in RM_Config.tutorialTexts) {
            if (tt.id == id) {
                return tt;
            }
        }
        return null;
    }
    
    private void getEndTutorialState()
    {
        // Integer division strips the last four digits, so a final id of 120005 gives group 12.
        endTutorialState = (byte)(RM_Config.tutorialTexts[RM_Config.tutorialTexts.Length-1].id / 10000);
    }
}
