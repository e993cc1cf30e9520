using UnityEngine;
using static RM_Common;

/// <summary>
/// Buys five more equipment bag slots for diamonds, up to a cap of 50.
/// </summary>
public class EqpExpandRequest : MonoBehaviour
{
    byte diamonCost;
    void Start()
    {
        // The price comes from the entry whose slotCount equals the current limit. If none
        // matches, diamonCost stays 0.
        foreach (RM_Config.BagUnlockPrice itemExpand in RM_Config.bagUnlockPrices)
        {
            if (itemExpand.slotCount == RM_GlobalData.equipLimit)
            {
                diamonCost = itemExpand.unlockPrice;
                transform.parent.FindChild("CountLabel").GetComponent<UILabel>().text = string.Empty + diamonCost;
            }
        }
    }
    void OnClick()
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        if (RM_GlobalData.equipLimit >= 50)
        {
            Debug.Log("Max Limit");
        }
        else
        {
            // The request is sent only when AccessoryMethod.check passes for this cost.
            if (AccessoryMethod.check(2, diamonCost))
            {
                #region 和server拿資料
                Waiting.instance.StartWaiting();
                RM_ByteBuffer buffer = new RM_ByteBuffer(256);
                RM_Common.NetworkManager.SendPacket(PACKET.COMMAND_EXPAND_SLOT, buffer.data, new RM_NetworkManager.ReceivePacket(callback));
                #endregion
            }
            else
            {
                RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(StringEnum.Diamonds) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 2);
            }
        }
    }
    void callback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);

        // Diamonds and the slot count change only after the server accepts.
        if (!RM_NetworkManager.CheckState(state, content)) { return; }

        RM_Common.UserProperty.diamond -= diamonCost;
        // Each purchase adds five slots, so 40 becomes 45.
        RM_GlobalData.equipLimit = (byte)(RM_GlobalData.equipLimit + 5);
        // 更新裝備背包位置的數量
        if (GameObject.FindGameObjectWithTag("accessory") != null)
        {
            // The accessory screen may not be open. When it is, its count and slot backgrounds are
            // refreshed.
            GameObject.FindGameObjectWithTag("accessory").GetComponent<AccessoryBtn>().refreshCount();
            GameObject.FindGameObjectWithTag("accessory").GetComponent<EquipmentRequest>().AddBg();
        }
        RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.ExpandSuccessful), 0);
        Destroy(transform.parent.gameObject);
    }
}
