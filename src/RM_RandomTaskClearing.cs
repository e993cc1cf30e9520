/*
 * Random-task result panel. setInfo fills the card texts and grants the task's reward. OnEnable
 * shows a box phase before revealing the card, and clicks end the game only after the reveal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RM_RandomTaskClearing : MonoBehaviour
{
    public GameEndController gameEnd;
    public GameObject box;
    public GameObject card;
    public UILabel coin;
    public UILabel diamond;
    /// <summary>
    /// Set once the card has been visible for one second; clicks before that are ignored.
    /// </summary>
    private bool  over = false ;
    public void setInfo(string s1, string s2)
    {
        card.transform.GetChild(0).GetComponent<UILabel>().text = s1;
        card.transform.GetChild(1).GetComponent<UILabel>().text = s2;

        // Only the first award of type 7 whose param equals the current randomTaskId is paid, and
        // only its first reward.
        foreach (RM_Config.Award award in RM_Config.awards) 
        {
            if (award.type == 7 && award.param == RM_Common.GameProperty.randomTaskId)
            {
                string rewardType = "";

                UISprite coinTexture = coin.transform.parent.GetComponent<UISprite>();
                
                // 1 adds coins, 2 adds diamonds, and 7 adds the item whose id is rewardParam1; any
                // other type grants nothing and leaves the label empty.
                switch (award.rewardType1)
                {
                    case 1:
                        RM_Common.UserProperty.coin += award.rewardAmount1;
                        rewardType = RM_StringEnum.text(StringEnum.Coins) + "x" + award.rewardAmount1;
                        coinTexture.spriteName = "coin";
                        break;
                    case 2:
                        RM_Common.UserProperty.diamond += award.rewardAmount1;
                        rewardType = RM_StringEnum.text(StringEnum.Diamonds) + "x" + award.rewardAmount1;
                        coinTexture.spriteName = "diamond";
                        break;
                    case 7:
                        RM_ItemProperty.addItem((byte)award.rewardParam1, (int)award.rewardAmount1);
                        rewardType = RM_ItemProperty.GetItemConfig((byte)award.rewardParam1).Name + "x" + award.rewardAmount1;
                        coinTexture.spriteName = "Item" + award.rewardParam1;
                        break;
                }

                coin.text = rewardType;
                break;
            }
        }
    }

    void OnClick()
    {
        if (over)
        {
            gameEnd.EndGame();
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        box.SetActive(true);
        StartCoroutine(waitToShowCard());
    }

    IEnumerator waitToShowCard()
    {
        // The box shows for 2.8 s, then the card appears; clicks are accepted 1 s later, 3.8 s
        // after enabling.
        yield return new WaitForSeconds(2.8f);
        box.SetActive(false);
        card.SetActive(true);
        yield return new WaitForSeconds(1f);
        over = true;
    }
}
