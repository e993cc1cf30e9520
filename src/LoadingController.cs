/*
 * Runs the login screen, picking a login path from the channel SDK client type and scaling the
 * background to the screen aspect. Awake either resumes a reconnect through Onlineloading or wires
 * the login and switch-user buttons; some client types first fetch the game server address in
 * askForURL. The switch-user button instead starts an offline session. startGame sends the login
 * request, and loginCallback either resets the screen through reStartGame on failure or loads the
 * player data and opens the main scene or the tutorial flow. The restart flag set by reStartGame
 * makes the next Onlineloading skip the address fetch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class LoadingController : MonoBehaviour
{
#region var
	/// <summary>
	/// Used only in developMode, where Start copies it into the network manager in place of the
	/// fetched address.
	/// </summary>
	public string serverURL = "http://192.168.1.103/";
	public string newUserId = string.Empty;
	/// <summary>
	/// Inspector switches read in loginCallback; passTutorial sets the state to 999, and
	/// awaysTutorial is applied after it, so it wins if both are set.
	/// </summary>
	public bool passTutorial = false;
	public bool awaysTutorial = false;
    public bool developMode = false;
    public bool offlineMode = false;

    public GameObject loadingButton;
    public GameObject loadingBG;
    public GameObject QID;
    public GameObject Guest;

    /// <summary>
    /// Exposed as the static instance so other code, such as the SDK login path, can reach this
    /// screen's methods.
    /// </summary>
    private bool onlyOnce = true;

    public static LoadingController instance;
    #endregion

    private void Awake()
    {
        // Aspect ratios above 1.34 (just over 4:3) scale the existing size by ratio × 3/4, so 16:9
        // gives about 1.33; narrower screens use a base of 0.285 times that factor, and 4:3 gives
        // 0.285.
        if ((float)Screen.width / (float)Screen.height > 1.34f)
        {
            loadingBG.transform.localScale *= (((float)Screen.width / (float)Screen.height)*3/4);
            
        }
        else
        {
            loadingBG.transform.localScale = new Vector3(0.285f, 0.285f, 1f) * (((float)Screen.width / (float)Screen.height)*3/4);
        }
        instance = GetComponent<LoadingController>();
        RM_Common.NetworkManager.clientType = SdkChoice.instance.clientType;
        loadingButton = transform.FindChild("IosLoginBtn").gameObject;
        // A reconnect skips the button setup and goes straight into the online login path.
        if (RM_Common.instance.relink)
        {
            Onlineloading(loadingButton);
        }
        else
        {
            // Shows exactly one of the two channel labels under the switch-user info panel,
            // depending on client type.
            if (SdkChoice.instance.clientType == SdkType.KUNLUN)
            {
                loadingButton.transform.FindChild("SwitchUserBtn").FindChild("Info").FindChild("Panel").FindChild("Panel").FindChild("Label_360").gameObject.SetActive(false);
                loadingButton.transform.FindChild("SwitchUserBtn").FindChild("Info").FindChild("Panel").FindChild("Panel").FindChild("Label_kunlun").gameObject.SetActive(true);
            }
            else
            {
                loadingButton.transform.FindChild("SwitchUserBtn").FindChild("Info").FindChild("Panel").FindChild("Panel").FindChild("Label_360").gameObject.SetActive(true);
                loadingButton.transform.FindChild("SwitchUserBtn").FindChild("Info").FindChild("Panel").FindChild("Panel").FindChild("Label_kunlun").gameObject.SetActive(false);
            }
            // These client types hide the switch-user button and move the login button to x = 0.
            if (SdkChoice.instance.detailClientType == DetialSdkType.M4399 || SdkChoice.instance.detailClientType == DetialSdkType.EWAN)
            {
                loadingButton.transform.FindChild("SwitchUserBtn").gameObject.SetActive(false);
                loadingButton.transform.localPosition=new Vector3(0,loadingButton.transform.localPosition.y,0);

            }
            // For these client types, an empty relinkInfo starts the server address fetch, and
            // Awake returns without wiring the buttons here.
            if (SdkChoice.instance.detailClientType == DetialSdkType.PPS || SdkChoice.instance.detailClientType == DetialSdkType.EWAN)
            {
                if (RM_Common.instance.relinkInfo.Equals(String.Empty))
                {
                    StartCoroutine(this.askForURL());
                    return;
                }
            }
            // These client types, and the enum's zero value, log in by button click, while the
            // switch-user button turns on offline mode, adds the offline controller once and
            // starts the game with no token.
            if (SdkChoice.instance.clientType == SdkType.SDK360 || ((int)SdkChoice.instance.clientType == 0) || SdkChoice.instance.clientType == SdkType.KUNLUN)
            {
                UIEventListener.Get(loadingButton).onClick = Onlineloading;
                UIEventListener.Get(loadingButton.transform.FindChild("SwitchUserBtn").gameObject).onClick = delegate(GameObject g)
                {
                    RM_Common.NetworkManager.OFFLINMODE = true;
                    if (RM_Common.instance.gameObject.GetComponent<RM_OffLineController>() == null)
                        RM_Common.instance.gameObject.AddComponent<RM_OffLineController>();
                    Waiting._startWaiting(true);
                    startGame(string.Empty);
                };
            }
            else
            {
                // Other client types either go offline right away or, unless reconnecting or in
                // developMode, hide the button and keep the screen awake while the server address
                // is fetched.
                if (offlineMode)
                {
                    RM_Common.NetworkManager.OFFLINMODE = true;
                    if (RM_Common.instance.gameObject.GetComponent<RM_OffLineController>() == null)
                        RM_Common.instance.gameObject.AddComponent<RM_OffLineController>();
                }
                else
                {
                    if (!RM_Common.instance.relink && !developMode)
                    {
                        Screen.sleepTimeout = -1;
                        loadingButton.SetActive(false);
                        StartCoroutine(this.askForURL());

                    }
                    else if (developMode)
                    {
                        startGame(string.Empty);
                    }
                }
            }

        }        
    }

    /// <summary>
    /// After reStartGame sets restart, clicks go straight to loading; otherwise non-developMode
    /// builds fetch the server address first.
    /// </summary>
    void Onlineloading(GameObject g)
    {
        if (restart)
            loading(g);
        else
        {
            Screen.sleepTimeout = -1;
            if (!developMode)
                StartCoroutine(this.askForURL());
            else
            {
                loading(g);
            }
        }
    }

    /// <summary>
    /// Asks the announcement service for the server address for this platform and version, showing
    /// the waiting indicator while the request runs.
    /// </summary>
    IEnumerator askForURL()
    {
        Waiting.instance.StartWaiting();
        WWWForm form = new WWWForm();
        form.AddField("", "");
        string serverName = string.Empty;
		serverName = "ANDROID";
		string version="1.060";
        WWW askForPath = new WWW("http://announcement.studio.example/serverList.php?serverId="+serverName+"&version="+version);
        yield return askForPath;
        Waiting.instance.StopWaiting(true);
        // Any downloaded body is taken as the server URL as-is; an empty response shows the
        // cannot-connect message, and its OK action quits the application.
        if (askForPath.bytesDownloaded > 0)
		{ 
            RM_Common.NetworkManager.serverURL = askForPath.text;
            // For the same client types as in Awake, and only on a fresh start, the button is
            // rebound to loading and a switch-user handler is added, just as the click-login types
            // get in Awake.
            if ((SdkChoice.instance.detailClientType == DetialSdkType.PPS || SdkChoice.instance.detailClientType == DetialSdkType.EWAN) && !RM_Common.instance.relink)
            {
                loadingButton.SetActive(true);
                RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker>().doLogin();
                UIEventListener.Get(loadingButton).onClick = loading;
                UIEventListener.Get(loadingButton.transform.FindChild("SwitchUserBtn").gameObject).onClick = delegate(GameObject g)
                {
                    RM_Common.NetworkManager.OFFLINMODE = true;
                    if (RM_Common.instance.gameObject.GetComponent<RM_OffLineController>() == null)
                        RM_Common.instance.gameObject.AddComponent<RM_OffLineController>();
                    Waiting._startWaiting(true);
                    startGame(string.Empty);
                };
            }
            else
            {
                RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker>().doLogin();
            }
            loadingButton.SetActive(true);
        }
        else
        {
            RM_MessageBoxManager.showOnlyOKMessageBox(delegate
            {
                Application.Quit();
            }, RM_StringEnum.text(StringEnum.CannotConnectToServer));
        }
    }
    /// <summary>
    /// Awake runs before Start, so in developMode the inspector address replaces the network
    /// manager's value only after Awake's own steps.
    /// </summary>
    void Start () {
	 	if(developMode)
        {
        	RM_Common.NetworkManager.serverURL = serverURL;
		}
    }

   
    public void setLoadingButtonShow(bool value)
    {
    }
    // Update is called once per frame
	void Update () {
        // The back key asks for confirmation before quitting, and the cancel option does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            RM_MessageBoxManager.showConfirmAndCancelMessageBox(delegate { Application.Quit(); }, delegate { return; }, RM_StringEnum.text(StringEnum.EndGame));
        }

    }

    /// <summary>
    /// For these SDK client types, the login button object starts the SDK login, and any other
    /// clicked object starts guest mode with an empty token; all other types start the game
    /// directly.
    /// </summary>
    private void loading(GameObject obj)
    {

        if (SdkChoice.instance.clientType == SdkType.SDK360 || SdkChoice.instance.clientType == SdkType.SMS_SDK360 || SdkChoice.instance.clientType == SdkType.KUNLUN)
        {
            if (obj.name.Equals("IosLoginBtn"))
            {
                RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker>().doLogin();
            }
            else
            {
                RM_GlobalData.guestMode = true;
                startGame(string.Empty);
            }
            print(SdkChoice.instance.clientType);
        }
        else
        {
            debuglogandroid.Log("empty");
            startGame(string.Empty);
        }
    }

    #region outOperation
    /// <summary>
    /// Marks the start in progress, hides the button so the login cannot be sent twice, and sends
    /// the login with newUserId and the given token to loginCallback.
    /// </summary>
    public void startGame(string access_Token)
    {
        starting = true;
        loadingButton.SetActive(false);
        RM_Request.loginRequest(new RM_NetworkManager.ReceivePacket(loginCallback), newUserId, access_Token);
    }

    private bool starting = false;
    private bool restart = false;
    /// <summary>
    /// Brings the login button and its parent back, and binds loading only if no listener exists,
    /// so an existing Onlineloading binding is kept and then sees restart set.
    /// </summary>
    public void reStartGame()
    {
        starting = false;
        restart = true;
        loadingButton.transform.parent.gameObject.SetActive(true);
        loadingButton.SetActive(true);
        if (loadingButton.GetComponent<UIEventListener>() == null)
        {
            UIEventListener.Get(loadingButton).onClick = loading;
        }
    }



    /// <summary>
    /// A failed state check puts the screen back into the retry state through reStartGame; on
    /// success, recording and the user timer start before the login payload is applied.
    /// </summary>
    public void loginCallback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);
        if (!RM_NetworkManager.CheckState(state, content))
        {
            reStartGame();
            return;
        }
        RM_Common.TalkingDataGA.StartRecording();
        RM_Common.UserProperty.startTimer();
        RM_Response.LoadingResponse(content);



        if (passTutorial)
        {
            RM_GlobalData.tutorialState = 999;
        }
        if (awaysTutorial)
        {
            RM_GlobalData.tutorialState = 0;
        }
		// A tutorial state above 1 opens the main scene; 0 or 1 hands control to RM_GameRequest
		// instead.
		if(RM_GlobalData.tutorialState>1)
		{
                Application.LoadLevel("MainScene");
		}
		else
			RM_GameRequest.Start ();
    }

    #endregion
}
