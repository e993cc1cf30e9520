/*
 * Receives string messages from the Android side and routes them into game code. OnSdkCallback
 * parses a JSON payload, reads its "tag" field and forwards the untouched string to the matching
 * "Done" method on the assigned IChannelSDKCallBack. The other entry points handle an SMS payment
 * result code, a comma-separated device info string, a login user id and a relogin request. The
 * channel property must be set before the first JSON callback arrives, because every dispatch case
 * calls through mChannel.
 */
using UnityEngine;
using LitJson;

namespace ChannelSDK
{
    /// <summary>
    /// SDK回调,由android直接调用这里的函数名调用unity函数
    /// </summary>
    public class RM_SdkCallback : MonoBehaviour
	{
		public const string CALLBACKTYPE = "callback_type";
    	public const string CALLBACKDATA = "callback_data";
    	
		/// <summary>
		/// Each value here must equal the "tag" string sent from the Java side; a tag matching none
		/// of them falls through the switch and nothing happens.
		/// </summary>
		public const string CALLBACKTYPE_onLogin = "onLogin";
		public const string CALLBACKTYPE_onTrade = "onTrade";
		public const string CALLBACKTYPE_onUploadScore2Top = "onUploadScore2Top";
		public const string CALLBACKTYPE_onExit = "onExit";
		public const string CALLBACKTYPE_onQueryUserIsAdult = "onQueryUserIsAdult";
		public const string CALLBACKTYPE_onRealNameRegister = "onRealNameRegister";
		public const string CALLBACKTYPE_onLogout = "onLogout";
		public const string CALLBACKTYPE_onSwitchAccount = "onSwitchAccount";
		public const string CALLBACKTYPE_onGetAvailableInvitedFriendsList = "onGetAvailableInvitedFriendsList";
		public const string CALLBACKTYPE_onInviteFriend = "onInviteFriend";
		public const string CALLBACKTYPE_onInviteFriendWithSDKUI = "onInviteFriendWithSDKUI";
		public const string CALLBACKTYPE_onGetFriendsTopList = "onGetFriendsTopList";
		public const string CALLBACKTYPE_onGetGlobalTopList = "onGetGlobalTopList";
		public const string CALLBACKTYPE_onGetFriendsTopListWithSDKUI = "onGetFriendsTopListWithSDKUI";
		public const string CALLBACKTYPE_onGetUserInfo = "onGetUserInfo";
		public const string CALLBACKTYPE_onShareBySNS = "onShareBySNS";
		public const string CALLBACKTYPE_onGetLocation = "onGetLocation";
		
		/// <summary>
		/// Receiver of parsed callbacks; it is assigned from outside through the channel property
		/// and stays null until then.
		/// </summary>
		IChannelSDKCallBack mChannel;
		public IChannelSDKCallBack channel { get{ return mChannel; } set{ mChannel = value; } }

		void Awake()
		{
			// Keeps this component alive across scene loads, so messages sent to it after a scene
			// change still have a target.
			DontDestroyOnLoad(this);
		}

		/// <summary>
		/// 回调
		/// </summary>
		/// <param name="callbackData"></param>
		public void OnSdkCallback(string callbackData)
		{
			// The payload is parsed only to read its tag; each handler receives the original
			// string and does its own parsing.
			JsonData data = JsonMapper.ToObject(callbackData);
			string tag = data["tag"].ToString();
			switch(tag)
			{
			case CALLBACKTYPE_onLogin:
				mChannel.onLoginDone(callbackData);
				break;
			case CALLBACKTYPE_onTrade:
				mChannel.onTradeDone(callbackData);
				break;
			case CALLBACKTYPE_onUploadScore2Top:
				mChannel.onUploadScore2TopDone(callbackData);
				break;
			case CALLBACKTYPE_onExit:
				mChannel.onExitDone(callbackData);
				break;
			case CALLBACKTYPE_onQueryUserIsAdult:
				mChannel.onQueryUserIsAdultDone(callbackData);
				break;
			case CALLBACKTYPE_onRealNameRegister:
				mChannel.onRealNameRegisterDone(callbackData);
				break;
			case CALLBACKTYPE_onLogout:
				mChannel.onLogoutDone(callbackData);
				break;
			case CALLBACKTYPE_onSwitchAccount:
				mChannel.onSwitchAccountDone(callbackData);
				break;
			case CALLBACKTYPE_onGetAvailableInvitedFriendsList:
				mChannel.onGetAvailableInvitedFriendsListDone(callbackData);
				break;
			case CALLBACKTYPE_onInviteFriend:
				mChannel.onInviteFriendDone(callbackData);
				break;
			case CALLBACKTYPE_onInviteFriendWithSDKUI:
				mChannel.onInviteFriendWithSDKUIDone(callbackData);
				break;
			case CALLBACKTYPE_onGetFriendsTopList:
				mChannel.onGetFriendsTopListDone(callbackData);
				break;
			case CALLBACKTYPE_onGetGlobalTopList:
				mChannel.onGetGlobalTopListDone(callbackData);
				break;
			case CALLBACKTYPE_onGetFriendsTopListWithSDKUI:
				mChannel.onGetFriendsTopListWithSDKUIDone(callbackData);
				break;
			case CALLBACKTYPE_onGetUserInfo:
				mChannel.onGetUserInfoDone(callbackData);
				break;
			case CALLBACKTYPE_onShareBySNS:
				mChannel.onShareBySNSDone(callbackData);
				break;
			case CALLBACKTYPE_onGetLocation:
				mChannel.onGetLocationDone(callbackData);
				break;					
			}
		}


		public void OnSMSCallback(string callbackData)
		{
			debuglogandroid.Log("购买成功first" + callbackData);
			// Only the code "0" reaches SdkChoice.instance.PayCallback; "1", "2" and any other
			// value are logged above and then ignored.
			switch (callbackData){
				case "0":
					SdkChoice.instance.PayCallback();
					break;
				case "1":
					break;
				case "2":
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// 回调
		/// </summary>
		/// <param name="callbackData"></param>
		public void OnOtherCallback(string callbackData)
		{
			debuglogandroid.Log(callbackData);
			// Expects at least three comma-separated fields in the order sim operator, MAC
			// address, IMEI; any field after the third is ignored.
			string[] str = callbackData.Split (',');
			RM_GlobalData.simOperator = str[0];
			RM_GlobalData.macAddress = str[1];
			RM_GlobalData.IMEI = str[2];
		}

		
		public void OnSELTENOR_LoginCallback(string userid){
			debuglogandroid.Log("Seltenor UID:"+userid);
			// What the user id does depends on the loaded scene: in LoadingScene it starts the
			// game, in MainScene it goes to RM_GuestBind.instance.DoBind, and in any other scene
			// it is only logged.
			if(Application.loadedLevelName.Equals("LoadingScene")){
				//force start the game
				LoadingController.instance.startGame(userid);
			}else if(Application.loadedLevelName.Equals("MainScene")){
				RM_GuestBind.instance.DoBind(userid);
			}
		}
		public void reLogin(string str){
            debuglogandroid.Log("relogin   " + str);
            // The raw string goes unchanged to Relink.RelinkGame.
            Relink.RelinkGame(str);
		}


    }
}
