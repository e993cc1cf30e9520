using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the network wait cursor and polls about once a second while waiting. After 30 polls it
/// offers a resend panel in the Game scene, or a reconnect dialog in other scenes except
/// TutorialGame.
/// </summary>
public class Waiting : MonoBehaviour
{
    public static Waiting instance;
    public static GameObject waitCursor;
    public static int TimeLine = 0;
  
    public GameObject GOReLink;
    private GameObject UIroot;
    public bool inIOSpayment=false;
    private static bool isWait =false;

    private GameObject reSendPanel;
    /// <summary>
    /// Runs on first use of the type, so the instance and cursor exist before any static call. It
    /// needs RM_Common.instance to exist already.
    /// </summary>
    static Waiting()
    {
        GameObject gameObject = new GameObject("Waiting");
        gameObject.transform.parent = RM_Common.instance.transform;
        instance = gameObject.AddComponent <Waiting>();

        waitCursor = Instantiate(Resources.Load("WaitCursor/network/Loading")) as GameObject;
        waitCursor.name = "WaitCursor";
        waitCursor.transform.localScale = new Vector3(0.004f, 0.004f, 1);
        waitCursor.transform.parent = gameObject.transform;
    }
    void Update()
    {
        // The flag is cleared before scheduling so only one delayed poll is pending. GetDialogLink
        // sets it again to chain the next poll.
        if (isWait)
        {
            isWait = false;
            Invoke("GetDialogLink", 1f);
        }
    }

    //点击屏幕触发的waitting
    public void StartWaiting()
    {
        checkWaiting();
        // Started by name so StopWaiting can cancel it with StopCoroutine(string).
        StartCoroutine("StartWaitingRelay");
    }
    IEnumerator StartWaitingRelay()
    {
        if (GameObject.FindGameObjectWithTag("UIroot") != null)
        {
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Vector4(0, 0, 0, 0.1f);
        }
        // The cursor appears only after half a second. A StopWaiting before then cancels it, so
        // short requests never show the cursor.
        yield return new WaitForSeconds(0.5f);

        waitCursor.SetActive(true);
        TimeLine = 0;
        isWait = true;
    }


    //自动触发的waitting
    public static void _startWaiting(bool showBlack = true)
    {
        // Unlike StartWaiting, the cursor shows immediately with no delay.
        checkWaiting();
        if (showBlack&&GameObject.FindGameObjectWithTag("UIroot") != null)
        {
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Vector4(0, 0, 0, 0.1f);
        }
        waitCursor.SetActive(true);
        TimeLine = 0;
        isWait = true;
    }

    //点击屏幕触发的stopWaiting
    public void StopWaiting(bool showBlack = true)
    {
        StopCoroutine("StartWaitingRelay");
        if (showBlack&&GameObject.FindGameObjectWithTag("UIroot") != null)
        {
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
        isWait = false;
        TimeLine = 0;
        waitCursor.SetActive(false);
    }

    //自动触发的stopWaiting
    public static void _StopWaiting(bool showBlack = true)
    {
        if (showBlack&&GameObject.FindGameObjectWithTag("UIroot") != null)
        {
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
        isWait = false;
        TimeLine = 0;
        waitCursor.SetActive(false);
    }

    public static void checkWaiting()
    {
        // Also recreates the helper if the earlier instance was destroyed.
        if (instance == null)
        {
            GameObject gameObject = new GameObject("Waiting");
            gameObject.transform.parent = RM_Common.instance.transform;
            instance = gameObject.AddComponent<Waiting>();

            waitCursor = Instantiate(Resources.Load("WaitCursor/network/Loading")) as GameObject;
            waitCursor.name = "WaitCursor";
            waitCursor.transform.localScale = new Vector3(0.004f, 0.004f, 1);
            waitCursor.transform.parent = gameObject.transform;
        }
    }

    public void reLink()
    {
        // Does nothing while another object tagged Dialog exists or the resend panel is showing.
        if (GameObject.FindGameObjectWithTag("Dialog") != null)
        {
            return;
        }
        if (reSendPanel != null && reSendPanel.activeSelf)
        {
            return;
        }
        GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Vector4(0, 0, 255, 1.0f);
        GOReLink = Instantiate(Resources.Load("DialogLink")) as GameObject;
        if (Application.loadedLevelName.Equals("Game"))
        {
            // UIroot is the field set by GetDialogLink, so reLink relies on a poll having run
            // first.
            GOReLink.transform.parent = UIroot.transform;
            GOReLink.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            GOReLink.transform.localPosition = new Vector3(-40, 160, 0);
        }
        else
        {
            GOReLink.transform.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);
            GOReLink.transform.localPosition = new Vector3(-0.196875f, 0.535625f, 0);
        }
        GOReLink.transform.parent = UIroot.transform;
        if (GameObject.FindGameObjectWithTag("UIroot") != null)
        {
            GameObject.FindGameObjectWithTag("UIroot").transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
    }
    private void GetDialogLink()
    {
        UIroot = GameObject.FindGameObjectWithTag("UIroot");
        // Cursor hidden and no pending request means the wait is over: the counter resets and the
        // reconnect dialog is rearmed. Returning without setting isWait ends the poll chain.
        if (!waitCursor.activeSelf && !RM_GameRequest.wait)
        {
            if (GOReLink != null)
            {
                Destroy(GOReLink);
            }
            TimeLine = 0;
            reLinkInterrupt=true;
            return;
        }
        TimeLine++;
        isWait = true;
        // Outside Game, reLinkInterrupt is cleared so the reconnect dialog shows once per wait. In
        // Game, reSendMethod restarts polling, and every 30 polls the check repeats.
        if (TimeLine >= 30 && reLinkInterrupt && !inIOSpayment)
        {
            if (Application.loadedLevelName.Equals("Game"))
            {
                isWait = false;
                reSendMethod();
            }
            else
            {
                reLinkInterrupt = false;
                if (!Application.loadedLevelName.Equals("TutorialGame"))
                {
                    reLink();
                }
            }
        }
    }

    bool reLinkInterrupt = true;
    public void reSendMethod()
    {
        TimeLine = 0;
        isWait = true;
        // Created only once, so repeated timeouts never stack panels. reSend destroys it, letting
        // a later timeout build a fresh one.
        if (reSendPanel == null)
        {
            reSendPanel = Instantiate(Resources.Load("Dialog/ReSendPanel")) as GameObject;
            reSendPanel.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
            reSendPanel.transform.localScale = Vector3.one;
            reSendPanel.transform.localPosition = Vector3.zero;
            UIEventListener.Get(reSendPanel.transform.FindChild("ReSendBtn").gameObject).onClick = reSend;
        }
    }
    void reSend(GameObject g)
    {
        RM_Common.NetworkManager.ReSendPacket();
        Destroy(reSendPanel);
    }
}
