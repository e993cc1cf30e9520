/*
 * Drives a character-name dialog. Start wires the confirm and random-name buttons and hooks
 * changeColor to the input's change event. Confirming rejects the prompt text and names over 18
 * bytes, stores the name globally and sends it as packet 43; callback then completes the tutorial
 * step and destroys the dialog. The label starts white with a gradient as a prompt style and
 * switches once to plain black.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 输入角色名. 对话框
/// </summary>
public class NewNameScript : MonoBehaviour
{
    public GameObject text;
    public GameObject newNameButton;
    public GameObject rename;

    private string nameText = string.Empty;
    private bool isChanged;
    void Start()
    {
        UIEventListener.Get(newNameButton).onClick = nameBtnClick;
        UIEventListener.Get(rename).onClick = reNameBtnClick;
        text.GetComponent<UIInput>().label.text = RM_StringEnum.text(StringEnum.InputName);
        text.transform.GetChild(0).GetComponent<UILabel>().color = Color.white;
        text.transform.GetChild(0).GetComponent<UILabel>().applyGradient = true;


        EventDelegate.Add(text.GetComponent<UIInput>().onChange, new EventDelegate.Callback(changeColor));
    }
    private void nameBtnClick(GameObject btn)
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        // A label still showing the prompt text means nothing was entered, so a one-second tip is
        // shown and nothing is sent.
        if (text.GetComponent<UIInput>().label.text.Equals(RM_StringEnum.text(StringEnum.InputName)))
        {
            RM_MessageBoxManager.showTimeTipsMessageBox(RM_StringEnum.text(StringEnum.InputName) + "!", 1F);
            return;
        }
        this.nameText = text.GetComponent<UIInput>().label.text;

        // The limit counts bytes in the platform default encoding, not characters, so characters
        // that encode to several bytes each use up more of the 18.
        byte[] _byte = System.Text.Encoding.Default.GetBytes(this.nameText);
        int length = 0;
        length = 18;
        if (_byte.Length > length)
        {
            RM_MessageBoxManager.showTimeTipsMessageBox(RM_Config.charStrings[120].characterString,1F);//23001 : 角色名超越最大字符限制!
            return;
        }
        // The global name and its label are set before the server replies, so they stay changed
        // whatever the reply is.
        RM_GlobalData.me = this.nameText;
        if (RM_GlobalData.meLabel != null)
        {
            RM_GlobalData.meLabel.text = this.nameText;
        }
        RM_ByteBuffer buffer = new RM_ByteBuffer(256);
        buffer.writeString(nameText);
        RM_Common.NetworkManager.SendPacket(43, buffer.data, this.callback);
    }
    private void reNameBtnClick(GameObject btn)
    {
        // Called first so a randomized name appears in the edited black style rather than the
        // prompt style.
        changeColor();
        RM_SoundManager.PlaySound("ClipButtonClick");
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length - 2;
        // with 5 names it is 0 to 3.
        text.GetComponent<UIInput>().label.text = RM_Config.randomNames[Random.Range(0, RM_Config.randomNames.Length - 1)].nameString;
    }
    private void callback(int state, byte[] content)
    {
        // On a failed state the dialog stays open and nothing else happens, so the player can
        // confirm again.
        if(!RM_NetworkManager.CheckState(state,content))
        {
              return;
        }
        AccessoryMethod.returnTutorialStateRequest(2);
        TutorialDialogController.Instance.completeTutorial();
        if (SdkChoice.instance.detailClientType == DetialSdkType.PPS)
        {
            RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker>().doCreateRole(RM_Common.NetworkManager.guid.ToString());
        }
        Destroy(this.gameObject);
    }
    private void changeColor()
    {
        // isChanged makes the style switch happen only once, however many edits follow.
        if (isChanged)
            return;
        text.transform.GetChild(0).GetComponent<UILabel>().color = Color.black;
        text.transform.GetChild(0).GetComponent<UILabel>().applyGradient = false;
        isChanged = true;
    }
}
