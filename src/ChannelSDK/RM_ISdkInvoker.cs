/*
 * Declares the contracts between Unity code and a channel SDK: a callback delegate carrying an
 * SdkCallbackErrCode, an empty invoker interface, an invoker interface with one settable callback
 * and three setters, and a callback interface with one handler per SDK operation, each taking a
 * JSON string.
 */
namespace ChannelSDK
{
	/// <summary>
	/// SDK的回调：错误码，错误信息，附加数据
	/// </summary>
	public delegate void sdkCallback(SdkCallbackErrCode _errcode, string _errmsg, string _extraData);

	/// <summary>
	/// unity调用SDK的接口
	/// </summary>
	public interface RM_ISdkInvoker
	{
	}

	/// <summary>
	/// 渠道调用invoker的接口
	/// </summary>
	public interface RM_ISdkInvokerInter
	{
		/// <summary>
		/// The error code passed to this delegate is CallbackSuccess (0), CallbackError_Cancel or
		/// CallbackError_Other.
		/// </summary>
		sdkCallback EventSdkCallback { get; set; }
		void setCallbackModule(string _module);
		void setDebugMode();
		void setPropStr(string _prop, string _val);
	}

	/// <summary>
	/// SDK回调到渠道的接口
	/// </summary>
	public interface IChannelSDKCallBack
	{
		/// <summary>
		/// Each handler gets its result as a single string, _jsonData; its fields are not defined
		/// by this interface.
		/// </summary>
		void onLoginDone(string _jsonData);
		void onTradeDone(string _jsonData);
		void onUploadScore2TopDone(string _jsonData);
		void onExitDone(string _jsonData);
		void onQueryUserIsAdultDone(string _jsonData);
		void onRealNameRegisterDone(string _jsonData);
		void onLogoutDone(string _jsonData);
		void onSwitchAccountDone(string _jsonData);
		void onGetAvailableInvitedFriendsListDone(string _jsonData);
		void onInviteFriendDone(string _jsonData);
		void onInviteFriendWithSDKUIDone(string _jsonData);
		void onGetFriendsTopListDone(string _jsonData);
		void onGetGlobalTopListDone(string _jsonData);
		void onGetFriendsTopListWithSDKUIDone(string _jsonData);
		void onGetUserInfoDone(string _jsonData);
		void onShareBySNSDone(string _jsonData);
		void onGetLocationDone(string _jsonData);
	}
}
