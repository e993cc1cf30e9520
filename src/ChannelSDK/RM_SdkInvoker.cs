/*
 * Bridges C# calls to the Android activity. At Start it looks up the current Unity activity
 * through the Java UnityPlayer class and creates a Channel360 that is handed this invoker.
 * Requests pass through layers: the RM_ISdkInvoker methods and the short wrappers in the last
 * region each forward to a native_ method, and that method invokes a Java method of the matching
 * name on the activity through AndroidJavaObject.Call. Only the property getters return a value.
 * Every native_ call depends on the activity reference captured in initInvoker, so calls made
 * before Start has run, or any call in the editor, find it null.
 */
using UnityEngine;

namespace ChannelSDK
{
    /// <summary>
    /// unity通过这个与android进行相互调用
    /// </summary>
    public class RM_SdkInvoker : MonoBehaviour,RM_ISdkInvoker,RM_ISdkInvokerInter
	{
		/// <summary>
		/// Static reference to the last instance that ran Awake; a second instance would overwrite
		/// it.
		/// </summary>
		private static RM_SdkInvoker s_instance = null;

		/// <summary>
		/// Created only on device in initInvoker, so in the editor it stays null.
		/// </summary>
		Channel360 mChannel;
		
		/// <summary>
		/// The property below exposes this event's backing delegate, so assigning through
		/// EventSdkCallback replaces every current subscriber instead of adding one, and assigning
		/// null clears them all.
		/// </summary>
		private event sdkCallback mNormalSdkCallback;
		
		/// <summary>
		/// Java activity object that every native_ method calls into; it is null in the editor and
		/// until initInvoker runs.
		/// </summary>
		protected AndroidJavaObject mAnrdoidActivityInstance;
		public AndroidJavaObject AnrdoidActivityInstance { get { return mAnrdoidActivityInstance; } }
		
		public sdkCallback EventSdkCallback { get { return mNormalSdkCallback; } set { mNormalSdkCallback = value; } }						
		
		//初始化
		void Awake()
		{
			// Survives scene loads, so the instance, its activity reference and its Channel360
			// stay alive for the whole session.
			DontDestroyOnLoad(this);
			s_instance = this;
		}
		
		//初始化
		void Start()
		{
			// Runs after Awake has registered s_instance. initInvoker is public and may be called
			// again, but each call fetches the activity again and creates a new Channel360.
			initInvoker();
		}
		
		/// <summary>
		/// 初始化控制器
		/// </summary>
		public void initInvoker()
		{
			// The editor has no Java runtime to call into, so the activity lookup and the channel
			// setup are skipped entirely.
			if(!Application.isEditor)
			{
				using(AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					// currentActivity is the static field on UnityPlayer holding the running
					// activity; the AndroidJavaClass wrapper is disposed by the using block while
					// the returned activity object is kept.
					mAnrdoidActivityInstance = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				}
				mChannel = new Channel360();
				mChannel.initChannel(this);
			}
		}
		
		#region RM_ISdkInvoker
        /// <summary>
        /// 设置用户信息
        /// </summary>
        /// <param name="_userId"></param>
        /// <param name="_userName"></param>
        /// <param name="_userAccessToken"></param>
        /// <param name="_userChannelId"></param>
        public void setUserInfo(string _userId, string _userName, string _userAccessToken, string _userChannelId)
        {
            // Like every method in this region, it only forwards its arguments to the matching
            // native_ method; nothing is checked or stored on the C# side.
            native_setUserInfo(_userId, _userName, _userAccessToken, _userChannelId);
        }

        /// <summary>
        /// 注册产品，计费点
        /// </summary>
        /// <param name="_productId">产品ID</param>
        /// <param name="_productName">产品名称</param>
        /// <param name="_productPrice">产品价格</param>
        /// <param name="_productRate">产品兑换比例</param>
        public void registerProduct(string _productId, string _productName, float _productPrice, float _productRate)
        {
            // Price and rate cross to Java as floats, not as strings.
            native_registerProduct(_productId, _productName, _productPrice, _productRate);
        }

        public void doGotoMarket(string _url)
        {
            native_doGotoMarket(_url);
        }
        
		public void doInstallAPK(string _name)
		{
			native_doInstallAPK(_name);
		}
		
		public void doUninstallAPK(string _name)
		{
			native_doUninstallAPK(_name);
		}

		public void doLogin()
		{
			native_doLogin();
		}
		
		public void reLogin()
		{
			// Ends up calling the Java method "relogin" in lower case, unlike this C# name.
			native_reLogin ();
		}
		
		public void doCreateRole(string _name)
		{
			native_doCreateRole(_name);
		}
		
		/// <summary>
		/// Five-argument overload; it goes to VellavanDoCreateRole on the Java side, not to
		/// doCreateRole.
		/// </summary>
		public void doCreateRole(string _str, string _name, string _id, string _level,bool isCreate) {
			vellavan_doCreateRole(_str, _name, _id, _level,isCreate);
		}
		
		public void doLogout()
		{
			native_doLogout();
		}
		
		public void doExit()						
        {
        	native_doExit();
        }
        
        public void doGetOther()
        {
        	native_doGetOther();
        }
        
        public void doUploadScore2Top(string _score, string _topType)
        {
        	native_doUploadScore2Top(_score, _topType);
        }
        
        public void doTrade(string _productId, string _orderId, int _count, int _isSMS)
        {
        	// _isSMS is an int, not a bool, and reaches Java as an int; the C# side gives its
        	// values no meaning.
        	native_doTrade(_productId, _orderId, _count, _isSMS);
        }
        
        public void doQueryUserIsAdult()
        {
        	native_doQueryUserIsAdult();
        }

        public void doRealNameRegister()
        {
        	native_doRealNameRegister();
        }
        
        public void doSwitchAccount()
        {
        	native_doSwitchAccount();
        }
        
        public void doGetAvailableInvitedFriendsList()
        {
        	native_doGetAvailableInvitedFriendsList();
        }
        
        public void doInviteFriend(string _nickName, string _phone, string _message, string _channekId)
        {
        	native_doInviteFriend(_nickName, _phone, _message, _channekId);
        }
        
        public void doInviteFriendWithSDKUI(string _message)
        {
        	native_doInviteFriendWithSDKUI(_message);
        }
        
        public void doGetFriendsTopList(string _topType, string _startPosition, string _count, string _orderType)
        {
        	native_doGetFriendsTopList(_topType, _startPosition, _count, _orderType);
        }
        
        public void doGetGlobalTopList(string _topType, string _orderType)
        {
        	native_doGetGlobalTopList(_topType, _orderType);
        }
        
        public void doGetFriendsTopListWithSDKUI()
        {
        	native_doGetFriendsTopListWithSDKUI();
        }
        
        public void doGetUserInfo()
        {
        	native_doGetUserInfo();
        }
        
        public void doOpenBBS()
        {
        	native_doOpenBBS();
        }
        
        public void doShareBySNS(string _title, string _desc, string _picPath, string _iconPath)
        {
        	native_doShareBySNS(_title, _desc, _picPath, _iconPath);
        }
        
        public void doGetLocation()
        {
        	native_doGetLocation();
        }
        #endregion
		
        #region 供unity内部js/c#调用
        /// <summary>
        /// Each method here calls a Java method whose name matches the C# name without the native_
        /// prefix, with the exceptions "relogin" and "VellavanDoCreateRole"; renaming one side
        /// alone makes the call fail at run time.
        /// </summary>
        public void native_setDebugMode()
        {
            AnrdoidActivityInstance.Call("setDebugMode");
        }

        public void native_setCallbackModule(string _module)
        {
            AnrdoidActivityInstance.Call("setCallbackModule", _module);
        }

        public void native_setUserInfo(string _userId, string _userName, string _userAccessToken, string _userChannelId)
        {
            AnrdoidActivityInstance.Call("setUserInfo", _userId, _userName, _userAccessToken, _userChannelId);
        }

        public void native_registerProduct(string _productId, string _productName, float _productPrice, float _productRate)
        {
            AnrdoidActivityInstance.Call("registerProduct", _productId, _productName, _productPrice, _productRate);
        }

        public void native_doGotoMarket(string _url)
        {
            AnrdoidActivityInstance.Call("doGotoMarket", _url);
        }

        public void native_doTrade(string _productId, string _orderId, int _count, int _isSMS)
        {
            AnrdoidActivityInstance.Call("doTrade", _productId, _orderId, _count, _isSMS);
        }

        public string native_getPropStr(string _prop)
        {
            // Call<string> returns the Java method's string result converted to a C# string.
            return AnrdoidActivityInstance.Call<string>("getPropStr", _prop);
        }

        public int native_getPropInt(string _prop, int _defaultVal)
        {
            return AnrdoidActivityInstance.Call<int>("getPropInt", _prop, _defaultVal);
        }

        public bool native_getPropBool(string _prop, int _defaultVal)
        {
            // The Java method answers with an int, and only exactly 1 counts as true, so 0, 2 or
            // -1 all give false; the default is passed as an int as well.
            return AnrdoidActivityInstance.Call<int>("getPropBool", _prop, _defaultVal) == 1;
        }

        public void native_setPropStr(string _prop, string _val)
        {
            AnrdoidActivityInstance.Call("setPropStr", _prop, _val);
        }

        public void native_setPropInt(string _prop, int _val)
        {
            AnrdoidActivityInstance.Call("setPropInt", _prop, _val);
        }

        public void native_setPropBool(string _prop, int _val)
        {
            // Booleans are written as ints too, matching the int that getPropBool reads back.
            AnrdoidActivityInstance.Call("setPropBool", _prop, _val);
        }

        public void native_clearProp(string _prop)
        {
            AnrdoidActivityInstance.Call("clearProp", _prop);
        }

        public void native_clearAllProp()
        {
            AnrdoidActivityInstance.Call("clearAllProp");
        }
        
        public void native_doLogin()
        {
        	AnrdoidActivityInstance.Call("doLogin");
        }
        
        public void native_reLogin()
        {
        	AnrdoidActivityInstance.Call("relogin");
        }

        public void native_doLogout()
        {
        	AnrdoidActivityInstance.Call("doLogout");
        }

        public void native_doExit()
        {
        	AnrdoidActivityInstance.Call("doExit");
        }
        
        public void native_doUploadScore2Top(string _score, string _topType)
        {
        	// A null topType is replaced with an empty string before crossing to Java, so the Java
        	// method receives "" in place of null.
        	if(_topType == null) _topType = string.Empty;
        	AnrdoidActivityInstance.Call("doUploadScore2Top", _score, _topType);
        }
        
		public void native_doInstallAPK(string _name)
		{
			AnrdoidActivityInstance.Call("doInstallAPK", _name);
		}
		
		public void native_doUninstallAPK(string _name)
		{
			AnrdoidActivityInstance.Call("doUninstallAPK", _name);
		}
		
		public void native_doCreateRole(string _name){
			AnrdoidActivityInstance.Call("doCreateRole", _name);
		}
		
		public void vellavan_doCreateRole(string _str, string _name, string _id, string _level,bool create) {
			// The create flag travels as a Java boolean here, while the other flags in this class
			// are passed as ints.
			AnrdoidActivityInstance.Call("VellavanDoCreateRole", _str, _name, _id, _level, create);
		}
		
		public void native_doGetOther()
		{
			AnrdoidActivityInstance.Call("doGetOther");
		}
		
		public void native_doQueryUserIsAdult()
		{
			AnrdoidActivityInstance.Call("doQueryUserIsAdult");
		}

        public void native_doRealNameRegister()
        {
			AnrdoidActivityInstance.Call("doRealNameRegister");
		}
		
		public void native_doSwitchAccount()
        {
			AnrdoidActivityInstance.Call("doSwitchAccount");
		}
		
		public void native_doGetAvailableInvitedFriendsList()
        {
			AnrdoidActivityInstance.Call("doGetAvailableInvitedFriendsList");
		}
		
		public void native_doInviteFriend(string _nickName, string _phone, string _message, string _channekId)
        {
			AnrdoidActivityInstance.Call("doInviteFriend", _nickName, _phone, _message, _channekId);
		}
		
		public void native_doInviteFriendWithSDKUI(string _message)
        {
			AnrdoidActivityInstance.Call("doInviteFriendWithSDKUI", _message);
		}
		
		public void native_doGetFriendsTopList(string _topType, string _startPosition, string _count, string _orderType)
        {
			AnrdoidActivityInstance.Call("doGetFriendsTopList", _topType, _startPosition, _count, _orderType);
		}
		
		public void native_doGetGlobalTopList(string _topType, string _orderType)
        {
			AnrdoidActivityInstance.Call("doGetGlobalTopList", _topType, _orderType);
		}
		
		public void native_doGetFriendsTopListWithSDKUI()
        {
			AnrdoidActivityInstance.Call("doGetFriendsTopListWithSDKUI");
		}
		
		public void native_doGetUserInfo()
        {
			AnrdoidActivityInstance.Call("doGetUserInfo");
		}
		
		public void native_doOpenBBS()
        {
			AnrdoidActivityInstance.Call("doOpenBBS");
		}
		
		public void native_doShareBySNS(string _title, string _desc, string _picPath, string _iconPath)
        {
			AnrdoidActivityInstance.Call("doShareBySNS", _title, _desc, _picPath, _iconPath);
		}
		
		public void native_doGetLocation()
        {
			AnrdoidActivityInstance.Call("doGetLocation");
		}
		#endregion
		
        #region 供unity c#调用
        /// <summary>
        /// One-line wrappers that only forward to the native_ methods; they add no checks, so the
        /// activity must already be set when they are called.
        /// </summary>
        public void setCallbackModule(string _module) { native_setCallbackModule(_module); }
        public void setDebugMode() { native_setDebugMode(); }
        public string getPropStr(string _prop) { return native_getPropStr(_prop); }
        public bool getPropBool(string _prop, int _defaultVal) { return native_getPropBool(_prop, _defaultVal); }
        public void setPropStr(string _prop, string _val) { native_setPropStr(_prop, _val); }
        public void setPropInt(string _prop, int _val) { native_setPropInt(_prop, _val); }
        public void setPropBool(string _prop, int _val) { native_setPropBool(_prop, _val); }
        public void clearProp(string _prop) { native_clearProp(_prop); }
        public void clearAllProp() { native_clearAllProp(); }
		#endregion
	}
}
