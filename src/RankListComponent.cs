/*
 * Drives the ranking screen. On start it finds the local player's 1-based rank, builds one row per
 * competitor and scrolls the grid so that row is in view. Each time the screen is enabled, it
 * refreshes the player's own head sprite in the friend list and recomputes popularity and the
 * red-point markers on the task buttons. scrollViewCheck, called from the wrap content after each
 * row update, turns each scroll view off when it holds fewer than four rows.
 */
using UnityEngine;

public class RankListComponent : MonoBehaviour
{

    public GameObject emailButton;
    public GameObject settingButton;
    public GameObject taskButton;
    public GameObject campaignButton;
    public GameObject quizListButton;
    public GameObject friendsListButton;
    public GameObject wangzheButton;
    public UILabel noticeBoardLabel;
    public Transform quizList;
    public Transform friendsList;
    public Transform wangzheList;
    public GameObject wangzheRuleButton;
    public GameObject groupButton;
    public UISprite groupSprite;
    public UILabel groupLabel;
    public UILabel activityTimeLabel;
    public GameObject AddFriendsButton;
    public GameObject MainTaskButton;

    //是否有红点
    public GameObject RedPointOnEmail;
    public GameObject RedPointOnTask;
	public GameObject RedPointOnMainTask;

    public UIScrollView rankScroll;
    public UIScrollView friendScroll;
    public UIScrollView wangzheScroll;

    private bool firstin = true;


    public GameObject FriendItem;
    /// <summary>
    /// The player's 1-based position in RM_GlobalData.competions; it stays 0 when the player's guid
    /// is not in the list.
    /// </summary>
    private int preRank;

    private Vector3 SetoffY;
    private float Y;

    private Transform item;

    private int index;

    public bool Hadinit = false;
    private Vector3 Originalpos;

    /// <summary>
    /// The first child of rankScroll, which holds the rank rows; it is set in Start before
    /// SetRankInfomation uses it.
    /// </summary>
    private Transform Grid;

    private byte rankEnabled;

    // Use this for initialization

    void Start()
    {
        // Grid must be set before SetRankInfomation, which parents every row under it.
        Grid = rankScroll.transform.GetChild(0);

        //get my ranking

        for (int i = 0; i < RM_GlobalData.competions.Length; i++)
        {
            if (RM_GlobalData.competions[i].userId == RM_Common.NetworkManager.guid)
            {
                preRank = i + 1;
                break;
            }
        }

        //create prefab items
        SetRankInfomation();
       
    }

    public void SetRankInfomation() 
    {
        for (int i = 0; i < RM_GlobalData.competions.Length; i++) 
        {
            int index = i;
            // Each row starts at the grid's position and scale, and the grid's layout then places
            // it; ChildComponent receives the index as the row's rank slot.
            GameObject FriItem = Instantiate(FriendItem, Grid.position, Quaternion.identity) as GameObject;
            FriItem.transform.parent = Grid;
            FriItem.transform.localScale = Grid.localScale;
            FriItem.transform.localPosition = Grid.localPosition;
            ChildComponent childCom = FriItem.gameObject.GetComponent<ChildComponent>();
            childCom.setInfomation(RM_GlobalData.competions[index].roleNickName, RM_GlobalData.competions[index].score, RM_GlobalData.competions[index].roleId,
                                   RM_GlobalData.competions[index].petId, RM_GlobalData.competions[index].clothId, RM_GlobalData.competions[index].LEVEL, index
                               , RM_GlobalData.competions[index].userId, RM_GlobalData.competions[index].vipLevel);
        }
        //设置y
        Y = 75 * preRank - 2;
        // The grid is offset by 75 per rank. For example, preRank 3 gives Y = 223; a player not
        // found (preRank 0) gives -2.
        Grid.localPosition = new Vector3(Grid.localPosition.x, Y, Grid.localPosition.z);
    }

    //排行榜是否有红点
    public void setRedPointActive(bool isVisible)
    {
        RedPointOnEmail.SetActive(isVisible);
    }

    //排行榜是否有红点
    public void setRedPointActiveTask(bool isVisible)
    {
        RedPointOnTask.SetActive(isVisible);
    }
	
	//排行榜是否有红点
	public void setRedPointActiveMainTask(bool isVisible)
	{
		RedPointOnMainTask.SetActive (isVisible);
	}
	
	void OnEnable()
    {

        // The player's row is found by a child named with their guid; its second child's "Role"
        // sprite shows the cloth if one is worn, otherwise the role's default head. This runs only
        // when the friend grid already has rows.
        if(friendScroll.transform.GetChild(0).childCount>0)
        {
        friendScroll.transform.GetChild(0).FindChild(RM_Common.NetworkManager.guid.ToString() + "").GetChild(1).FindChild("Role").GetComponent<UISprite>().spriteName =
            RM_Common.RoleProperty.clothId == 0 ? RM_GlobalData.getRoleHeadName(RM_Common.RoleProperty.id) : "Cloth" + RM_Common.RoleProperty.clothId.ToString();

        friendScroll.transform.GetChild(0).FindChild(RM_Common.NetworkManager.guid.ToString() + "").GetChild(1).FindChild("Role").GetComponent<UISprite>().MakePixelPerfect();

        }

        // Popularity is brought up to date first, so the task red-point check below compares
        // against the new value.
        checkPop();
        showRedpointOnTask();
		showRedpointOnMainTask();
	}
    public void showRedpointOnTask()
    {
        // For each task of type 6, the player's popularity is compared with the param1 of the
        // detail at the current step (step is 1-based, so step must be at least 1). Reaching it
        // sets the global finished flag.
        if (RM_GlobalData.myCT3s != null)
        {
            for (int i = 0; i < RM_GlobalData.myCT3s.Count; i++)
            {
                if (RM_GlobalData.myCT3s[i].type == 6)
                {
                    for (int j = 0; j < RM_GlobalData.myCT3s[i].details.Length; j++)
                    {
                        if (RM_GlobalData.Popularity >= RM_GlobalData.myCT3s[i].details[RM_GlobalData.myCT3s[i].step - 1].param1)
                        {
                            RM_GlobalData.actTaskFinished = true;
                            break;
                        }
                    }
                }
            }
        }

        // This only ever turns the task red point on; clearing it is left to other code.
        if (RM_GlobalData.actTaskFinished)
        {
            setRedPointActiveTask(true);
        }
    }
	public void showRedpointOnMainTask()
	{		
		// Achievements are re-evaluated first, so the red point reflects the current state rather
		// than a stale list.
		TaskTool.checkAllMainAchivement ();
		
		for(int i = 0; i < RM_GlobalData.myMainAchivements.Count; i++)
		{
			if(RM_GlobalData.myMainAchivements[i].isFinished)
			{
				setRedPointActiveMainTask(true);
				
				return;
			}
		}
		
		setRedPointActiveMainTask(false);
	}
    /// <summary>
    /// Applies only growth in the recomputed popularity bonus. For example, stored 10 and new 15
    /// adds 5 to Popularity and stores 15; a smaller new value changes nothing. It is skipped while
    /// popularity is 0 or the role list has not arrived.
    /// </summary>
    public void checkPop()
    {
        //计算排行榜更改玩家数据与人气值    
        if (RM_GlobalData.Popularity != 0 && RM_GlobalData.alreadyGotRoleList)
        {
            uint newpop = TaskTool.reCountAdditionPopularity();
            if (RM_GlobalData.additionPop < newpop)
            {
                RM_GlobalData.Popularity += newpop - RM_GlobalData.additionPop;
                RM_GlobalData.additionPop = newpop;
            }
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.Pop, RM_GlobalData.Popularity, 0);
        }

        
    }


    public void scrollViewCheck() 
    {
        // Only active rows count for the rank list, since the wrap content hides rows past the end
        // of the data.
        rankEnabled = 0;
        for (int i = 0; i < rankScroll.transform.GetChild(0).childCount; i++) 
        {
            if (rankScroll.transform.GetChild(0).GetChild(i).gameObject.activeSelf)
            {
                rankEnabled++;
            }
        }
        // With fewer than four rows there is nothing to scroll, so dragging is switched off.
        if (rankEnabled < 4)
        {
            rankScroll.enabled = false;
        }
        else 
        {
            rankScroll.enabled = true;
        }

        // The friend and wangzhe lists count all children, active or not.
        if (friendScroll.transform.GetChild(0).childCount < 4)
        {
            friendScroll.enabled = false;
        }
        else
        {
            friendScroll.enabled = true;
        }

        if (wangzheList.childCount < 4)
        {
            wangzheScroll.enabled = false;
        }
        else
        {
            wangzheScroll.enabled = true;
        }

    }
}
