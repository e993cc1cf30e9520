using UnityEngine;

public class GetsharedReward : MonoBehaviour
{
    public GameObject Icon;
    public GameObject Amounts;

    /// <summary>
    /// Sends packet 62 with an empty 256-byte buffer. The reply always goes to GetShareReward,
    /// whatever callback is passed in.
    /// </summary>
    public void SharedReward(RM_NetworkManager.ReceivePacket calback)
    {		
			Waiting.instance.StartWaiting();
			RM_ByteBuffer buffer = new RM_ByteBuffer(256);
			RM_Common.NetworkManager.SendPacket(62,buffer.data,GetShareReward);
    }

    public void GetShareReward(int state,byte[] content)
    {
        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }
		RM_ByteBuffer buffer = new RM_ByteBuffer(content.Length);
		buffer.writeBytes(content);
		
        Waiting.instance.StopWaiting(true);
        // This is reset before parsing so awards from an earlier reply are not credited again. If
        // the reply holds no awards, nothing is added.
        RM_Response.newAwards =  new RM_Activity.actAward[0];
        RM_Response.readCampaign(buffer);
        for (int j = 0; j < RM_Response.newAwards.Length; j++)
        {
            // Type 1 adds coins and any other type adds diamonds. With several awards, the icon
            // shows the last one.
            if (RM_Response.newAwards[j].awardType == 1)
            {
                Icon.GetComponent<UISprite>().spriteName ="C1";
                RM_Common.UserProperty.coin += RM_Response.newAwards[j].amount;			
            }
            else
            {
				Icon.GetComponent<UISprite>().spriteName ="D1";
				
                RM_Common.UserProperty.diamond += RM_Response.newAwards[j].amount;			
            }
            Amounts.GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.AlreadyClaimed);
        }
        // This is set even when the reply held no award.
        RM_GlobalData.Sharenum = 1;     
    }
}
