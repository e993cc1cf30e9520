/*
 * Fills a seven-day reward board from RM_Config.awards and marks the player's progress on it.
 * Children 4 to 10 of this object are the day slots, and slot i shows awards[i - 4]. Start reads
 * continueDayTime from the user property and highlights that day's slot. It then stamps the
 * earlier slots as collected and sets each slot's amount, optional VIP badge, and icon atlas and
 * sprite by reward type.
 */
using UnityEngine;




public class EveryAward : MonoBehaviour
{
    /// <summary>
    /// Day count from the user property; day d lives at child 3 + d, so a value of 3 selects child
    /// 6.
    /// </summary>
    byte ContinueDay;
    public UIAtlas all;
    public UIAtlas eqp;
    public UIAtlas pet;
    
    // Use this for initialization
    void Start()
    {
        RM_UserProperty property = RM_Common.UserProperty;
    
        ContinueDay = property.continueDayTime;
        transform.GetChild(4).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[0].rewardAmount1;
        transform.GetChild(5).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[1].rewardAmount1;
        transform.GetChild(6).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[2].rewardAmount1;
        transform.GetChild(7).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[3].rewardAmount1;
        transform.GetChild(8).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[4].rewardAmount1;
        transform.GetChild(9).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[5].rewardAmount1;
        transform.GetChild(10).FindChild("AwardAmounts").GetComponent<UILabel>().text = "x" + RM_Config.awards[6].rewardAmount1;


        // The current day's slot is the one this code shows Select and Flash on and whose collider
        // it enables.
        transform.GetChild(3 + ContinueDay).FindChild("Select").gameObject.SetActive(true);
        transform.GetChild(3 + ContinueDay).FindChild("Flash").gameObject.SetActive(true);
        transform.GetChild(3 + ContinueDay).GetComponent<BoxCollider>().enabled = true;
        // Marks slots before the current day as collected: with ContinueDay 3 the loop runs for
        // children 4 and 5, and with 1 it does not run.
        for (int i = 4; i < 4 + ContinueDay - 1; i++)
        {
            transform.GetChild(i).FindChild("Get").gameObject.SetActive(true);
            transform.GetChild(i).FindChild("BlackBoard").gameObject.SetActive(true);
            transform.GetChild(i).FindChild("Flash").gameObject.SetActive(false);
            transform.GetChild(i).FindChild("Get").GetComponent<UISprite>().depth = 15;
        }

        for (int i = 4; i < 11; i++)
        {
            UISprite AwardPic = transform.GetChild(i).FindChild("AwardPic").GetComponent<UISprite>();
            UISprite coin = transform.GetChild(i).FindChild("Coin").GetComponent<UISprite>();
            // A doubleVIPLv of 255 leaves the VIP badge as the prefab has it; any other value
            // shows the badge with that level.
            if (RM_Config.awards[i - 4].doubleVIPLv != 255)
            {
                transform.GetChild(i).FindChild("Sprite").gameObject.SetActive(true);
                // Keeps the two characters at index 2 of the label's current text, so that text
                // needs at least four characters or Substring throws.
                transform.GetChild(i).FindChild("Sprite").GetChild(0).GetComponent<UILabel>().text =
            "VIP" + RM_Config.awards[i - 4].doubleVIPLv + transform.GetChild(i).FindChild("Sprite").GetChild(0).GetComponent<UILabel>().text.Substring(2, 2);
            }
            // Reward types other than 1, 2 and 7 keep the prefab's atlas and sprites, though
            // MakePixelPerfect still runs.
            switch (RM_Config.awards[i - 4].rewardType1)
            {

                case 1:
                    AwardPic.atlas = all;
                    coin.atlas = all;
                    // Icon size steps by amount: 2000 or less gives C1, and 2001 to 4000 gives C2,
                    // so 3000 shows C2.
                    if (RM_Config.awards[i - 4].rewardAmount1 <= 2000) AwardPic.spriteName = "C1";
                    else if (RM_Config.awards[i - 4].rewardAmount1 <= 4000) AwardPic.spriteName = "C2";
                    else AwardPic.spriteName = "C3";
                    coin.spriteName = "coin";
                    break;
                case 2:
                    AwardPic.atlas = all;
                    coin.atlas = all;
                    if (RM_Config.awards[i - 4].rewardAmount1 <= 15) AwardPic.spriteName = "D1";
                    else if (RM_Config.awards[i - 4].rewardAmount1 <= 30) AwardPic.spriteName = "D2";
                    else AwardPic.spriteName = "D3";
                    coin.spriteName = "diamond";
                    break;
                case 7:
                    AwardPic.atlas = eqp;
                    AwardPic.spriteName = "Item" + RM_Config.awards[i - 4].rewardParam1;
                    coin.atlas = eqp;
                    coin.spriteName = "Item19";
                    break;
                default:
                          
                    break;

            }
            AwardPic.MakePixelPerfect();
        }
    }
}
