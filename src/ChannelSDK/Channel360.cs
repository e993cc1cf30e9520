/*
 * Turns the JSON strings that the 360 channel SDK sends back into one result path for the game.
 * ConstProp holds the property key names passed to the invoker's setPropStr. Channel360 must get
 * initChannel first, because every handler reports through mSdkInvoker. Each on...Done handler
 * parses its payload with LitJson, starts from a failure code and message, and changes them only
 * when a known key and value appear. It then hands the code, message and any data string to
 * callback, which raises the invoker's EventSdkCallback. Login and payment handlers also act on
 * game singletons: they start the game, bind a guest account, or release the paused state.
 */
using System.Text;
using ChannelSDK;
using LitJson;
using UnityEngine;

/////------------------------------------------
//常量Const Key
namespace ChannelSDK
{
    /// <summary>
    /// Key names sent to the native SDK through setPropStr, as initChannel does with NOTIFY_URI and
    /// onLoginDone does with ACCESS_TOKEN; the values are the literal strings the SDK reads.
    /// </summary>
    public class ConstProp
    {
        /// <summary>
        /// Every member is static, so no instance is needed to read the keys.
        /// </summary>
        public ConstProp() { }

        //默认是横屏 isScreenOrientationLandscape=true
        public static string IS_SCREEN_ORIENTATION_LANDSCAPE = "screen_orientation";

        /// <summary>
        /// 是否显示右上角关闭按钮，不设置默认不显示
        /// （只在专版（各渠道SDK的精简版）下有效；全功能SDK下请设置SDK_UI_STYLE='0'横屏或'1'竖屏，以消除右上角关闭按钮）
        /// </summary>
        public static string IS_LOGIN_SHOW_CLOSE_ICON = "login_show_close_icon";
        /// <summary>
        /// Key name only; no code in this file sets it.
        /// </summary>
        public static string IS_SUPPORT_OFFLINE = "support_offline";
        public static string IS_SHOW_AUTOLOGIN_SWITCH = "show_autologin_switch";

        /// <summary>
        /// 不设置默认false：显示欢迎界面
        /// 设置为true：不显示欢迎界面
        /// </summary>
        public static string IS_HIDE_WELLCOME = "hide_wellcom";

        /// <summary>
        /// 不设置默认false：自动登录有UI
        /// </summary>
        public static string IS_AUTOLOGIN_NOUI = "autologin_noui";

        /// <summary>
        /// 默认false：自动登录失败后不弹出登录界面，已登录切换账号时的自动登录（始终是显示登录界面）不受此属性控制
        /// </summary>
        public static string IS_SHOW_LOGINDLG_ONFAILED_AUTOLOGIN = "show_dlg_on_failed_autologin";
        /// <summary>
        /// 不设置默认false：分享为正常模式，为true时为调试模式
        /// </summary>
        public static string IS_SOCIAL_SHARE_DEBUG = "social_share_debug";

        /// <summary>
        /// 选填：悬浮窗背景图片（完整路径）
        /// </summary>
        public static string UI_BACKGROUND_PICTRUE = "ui_background_pictrue";

        /// <summary>
        /// 选填，优先级低于hostActivity.getApplication().getAssets()，自定义图标悬浮窗背景图片名（要包含完整文件后缀）
        /// </summary>
        public static string UI_BACKGROUND_PICTURE_IN_ASSERTS = "ui_background_picture_in_assets";

        /// <summary>
        /// 支付回调URL，可以不设置，默认为环境变量中的URL，也可以设置url
        /// </summary>
        public static string NOTIFY_URI = "notify_uri";

        /// <summary>
        /// 在team_center中设置的游戏名字
        /// </summary>
        public static string APP_NAME = "app_name";

        /// <summary>
        /// 传入服务端本地玩家账号：用以绑定互娱账号和游戏本地账号，登录和支付时传入
        /// </summary>
        public static string APP_EXT_1 = "app_ext_1";

        /// <summary>
        /// 传入服务端本地玩家第二区分账号：对于一个区分账号主账号和子账号的游戏合作伙伴，
        /// 为了区分玩家，要求接入游戏传入这个来区分玩家什么时候需要输入密码，
        /// 公式： 主账号+子账号作为APP_USER_NAME;主账号作为APP_EXT_1
        /// </summary>
        public static string APP_EXT_2 = "app_ext_2";

        /// <summary>
        /// Written by onLoginDone with the token from a successful errno-style login; the
        /// SMS_SDK360 branch does not store it.
        /// </summary>
        public static string ACCESS_TOKEN = "access_token";
        public static string QIHOO_USER_ID = "qihoo_user_id";
        public static string APP_USER_NAME = "app_user_name";
        public static string APP_USER_ID = "app_user_id";
    }

    /*
     * 360渠道的接口实现.
     * 修改以使Unity客户端可以正常运行.
     */
    public class Channel360 : IChannelSDKCallBack
    {
        /// <summary>
        /// Status key for the errno-style payloads read by onLoginDone (SDK360/YIDONGMM) and
        /// onLogoutDone, whereas the payment, SMS login and adult-check payloads use "error_code".
        /// </summary>
        private const string ERRCODE = "errno";

        //sdk与游戏交互的桥梁
        protected RM_SdkCallback mCallbackModule;

        //SDK invoker调用代理
        protected RM_ISdkInvokerInter mSdkInvoker;

        //开启sdk日志调试记录
        private bool mIsOpenLogOrNot = true;

        // 初始化SDK, 设置属性值.
        // 由于方法里面会前往SDKCallback, 所以需要传入SDKCaller.
        public virtual void initChannel(RM_ISdkInvokerInter _invoker)
        {        
            //初始化模块逻辑交互类
            if (null == mCallbackModule)
            {
                // Fetched only when no module is cached yet, so calling initChannel again reuses
                // the first module.
                mCallbackModule = RM_Common.SDKCallback;
            }

            //回调会执行initChannel的对象
            mCallbackModule.channel = this;

            //初始化sdk调用对象
            mSdkInvoker = _invoker;

            //unity中invoker调用设置SDK通信模块
            mSdkInvoker.setCallbackModule("RM_SdkCallback");

            //设置SDK内日志输出模式
            mSdkInvoker.setDebugMode();
            // Runs after setDebugMode; the payment notify address goes to the SDK under the
            // NOTIFY_URI key.
            mSdkInvoker.setPropStr(ConstProp.NOTIFY_URI, "http://runapi.gamestudio.example/PayNotify/q360");
        }

        //------回调------

        /// <summary>
        /// 统一的返回函数
        /// </summary>
        /// <param name="_errcode"></param>
        /// <param name="_errmsg"></param>
        /// <param name="_extraData"></param>
        private void callback(SdkCallbackErrCode _errcode, string _errmsg, string _extraData)
        {
            // With no subscriber the result is dropped silently. mSdkInvoker itself must already
            // be set by initChannel, or this line throws a NullReferenceException.
            if (null != mSdkInvoker.EventSdkCallback)
            {
                mSdkInvoker.EventSdkCallback(_errcode, _errmsg, _extraData);
            }
        }

        // 登录回调.
        public virtual void onLoginDone(string _jsonData)
        {
            logger("onLoginDone");

            // JsonMapper.ToObject throws on malformed text, and then no callback is raised for
            // this login.
            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            // These defaults reach the listener whenever the branch below finds no recognised
            // status, for example a payload with neither errno nor error_code.
            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "未知错误";
            string token = string.Empty;

            // The client type picks the payload format: errno for SDK360 and YIDONGMM, error_code
            // for SMS_SDK360. Any other type skips both branches.
            if (SdkChoice.instance.clientType == SdkType.SDK360 || SdkChoice.instance.clientType == SdkType.YIDONGMM)
            {
                //登陆失败或者关闭窗口
                if (jsonObj.Keys.Contains(ERRCODE))
                {
                    // Trim lets both the number 0 and a string like " 0 " match "0". An errno
                    // other than 0 or -1 keeps CallbackError_Other with "未知错误".
                    switch (jsonObj[ERRCODE].ToString().Trim())
                    {
                        case "0":
                            //登陆成功
                            try
                            {
                                // The token sits at data.access_token. If that path is missing,
                                // the catch logs the error and the break leaves the default error
                                // code and an empty token.
                                token = jsonObj["data"]["access_token"].ToString();
                            }
                            catch (System.Exception e)
                            {
                                logger(e.Source);
                                logger(e.StackTrace);
                                break;
                            }
                            // Stores the token in the SDK properties before anything in the game
                            // is told about the login.
                            mSdkInvoker.setPropStr(ConstProp.ACCESS_TOKEN, token);
                            errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                            errMsgCallback = "登陆成功";
                            // The active scene decides what the token is used for: LoadingScene
                            // starts the game, MainScene binds the guest account, and any other
                            // scene uses it for nothing here except the final callback.
                            if (Application.loadedLevelName.Equals("LoadingScene"))
                            {
                                LoadingController.instance.startGame(token);
                            }
                            else if(Application.loadedLevelName.Equals("MainScene"))
                            {
                                RM_GuestBind.instance.DoBind(token);
                            }
                            break;
                        // Example: {"errno":"-1"} gives CallbackError_Cancel, "用户取消" and an empty
                        // token at the callback.
                        case "-1":
                            //取消登陆或者关闭窗口
                            errCodeCallback = SdkCallbackErrCode.CallbackError_Cancel;
                            errMsgCallback = "用户取消";
                            break;
                    }
                }
            }
            else if (SdkChoice.instance.clientType == SdkType.SMS_SDK360)
            {
                // In this format any error_code other than "0" counts as a cancel, not as
                // CallbackError_Other.
                if (jsonObj.Keys.Contains("error_code"))
                {
                    switch (jsonObj["error_code"].ToString().Trim())
                    {
                        case "0":
                            //登陆成功
                            try
                            {
                                token = jsonObj["data"]["access_token"].ToString();
                            }
                            catch (System.Exception e)
                            {
                                logger(e.Source);
                                logger(e.StackTrace);
                                break;
                            }
                            // Unlike the errno branch, this success path does not write
                            // ACCESS_TOKEN into the SDK properties.
                            errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                            errMsgCallback = "登陆成功";
                            if (Application.loadedLevelName.Equals("LoadingScene"))
                            { 
                                LoadingController.instance.startGame(token);
                            }
                            else if(Application.loadedLevelName.Equals("MainScene"))
                            { 
                                RM_GuestBind.instance.DoBind(token);
                            }
                            break;
                        default:
                            //取消登陆或者关闭窗口
                            errCodeCallback = SdkCallbackErrCode.CallbackError_Cancel;
                            errMsgCallback = "用户取消";
                            break;
                    }
                }
            }        

            // SdkChoice always sets KUNLUN, which neither branch above handles: a payload that
            // brings a token starts the game here; a cancel or failure brings none.
            if (jsonObj.Keys.Contains("data"))
            {
                // Reads data.access_token for every client type whenever a data key is present,
                // and passes it to LoadingController regardless of the current scene.
                token = jsonObj["data"]["access_token"].ToString();
                LoadingController.instance.startGame(token);
            }

            // The token goes to listeners as the extra data, so on success they get the same
            // string the game was started or bound with.
            callback(errCodeCallback, errMsgCallback, token);
        }

        //支付回调
        public virtual void onTradeDone(string _jsonData)
        {
            // The raw payload is logged through logger and also through debuglogandroid.
            logger("onTradeDone: " + _jsonData);

            debuglogandroid.Log(_jsonData);

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "支付失败";
            string data = string.Empty;

            // Resets releasePausedStateFromSDK to false on every payment result, success or not,
            // before the payload is read. The null check covers the case where no RM_GameManager
            // exists yet.
            if (RM_GameManager.instance != null)
            {
                RM_GameManager.instance.releasePausedStateFromSDK = false;
            }

            // Only error_code is read; a payload without it reports "支付失败" with
            // CallbackError_Other.
            if (jsonObj.Keys.Contains("error_code"))
            {
                switch (jsonObj["error_code"].ToString().Trim())
                {
                    case "0":
                        //支付成功
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "支付成功";
                        // The game is told about the purchase through SdkChoice before listeners
                        // get CallbackSuccess.
                        SdkChoice.instance.PayCallback();
                        break;
                    case "-1":
                        errCodeCallback = SdkCallbackErrCode.CallbackError_Cancel;
                        errMsgCallback = "支付取消";
                        break;
                    case "-2":
                        errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
                        errMsgCallback = "正在进行";
                        break;
                    case "4010201":
                        errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
                        errMsgCallback = "token已失效";
                        break;
                    case "4009911":
                        errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
                        errMsgCallback = "登陆已失效";
                        break;
                    // "1", like any unlisted code, leaves CallbackError_Other with "支付失败". Every
                    // failure case still reaches the callback with the same error code and differs
                    // only in its message.
                    case "1":
                        break;
                }
            }

            // data stays empty here, so listeners get no order details from this handler.
            callback(errCodeCallback, errMsgCallback, data);
        }

        /// <summary>
        /// Second payment format, keyed by retcode instead of error_code.
        /// </summary>
        public virtual void onTradeDone2(string _jsonData)
        {
            logger("onTradeDone2: " + _jsonData);

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "success";
            string data = string.Empty;

            // The data field holds JSON as a string, so it is parsed a second time. jsonData is
            // null when the key is absent.
            JsonData jsonData = jsonObj.Keys.Contains("data") ? JsonMapper.ToObject(jsonObj["data"].ToString().Trim()) : null;

            //昆仑订单号
            string order_id = " 昆 仑 订 单 号 ";
            //充值金额
            string history_id = "充值金额";
            //充值昆仑币数
            string pay_coins = "充值昆仑币数";

            if (RM_GameManager.instance != null)
            {
                // Clears the same pause flag as onTradeDone, before the result is examined.
                RM_GameManager.instance.releasePausedStateFromSDK = false;
            }

            if (jsonObj.Keys.Contains("retcode"))
            {
                // Any retcode other than "0" becomes "支付失败" with CallbackError_Other. Without a
                // retcode key the message stays "success" while the code stays
                // CallbackError_Other.
                switch (jsonObj["retcode"].ToString().Trim())
                {
                    case "0":
                        //支付成功
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "支付成功";
                        SdkChoice.instance.PayCallback();
                        order_id = jsonData.Keys.Contains("history_id").ToString();
                        history_id = jsonData.Keys.Contains("pay_amount").ToString();
                        pay_coins = jsonData.Keys.Contains("pay_coins").ToString();
                        break;
                    default:
                        errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
                        errMsgCallback = "支付失败";
                        break;
                              
                }
            }

            callback(errCodeCallback, errMsgCallback, data);      
        }
       

        //上传到领域接口，没有验签等其它东西
        public virtual void onUploadScore2TopDone(string _jsonData)
        {
            logger("onUploadScore2TopDone: " + _jsonData);

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "更新失败";
            string data = string.Empty;

            // Both checks must pass before data.status is indexed; && stops at the first missing
            // key.
            if (jsonObj.Keys.Contains("data") && jsonObj["data"].Keys.Contains("status"))
            {
                //上传失败或者超时
                switch (jsonObj["data"]["status"].ToString().Trim())
                {
                    // Example: {"data":{"status":"1"}} gives CallbackSuccess with "更新成功". Status
                    // "0" or any other value keeps "更新失败".
                    case "1":
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "更新成功";
                        break;
                    case "0":
                        break;
                }
            }
            callback(errCodeCallback, errMsgCallback, data);
        }

        //退出回调.
        public virtual void onExitDone(string _jsonData)
        {
            logger("onExitDone: " + _jsonData);

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "其他操作";
            string data = string.Empty;

            // which is the only key read. Values other than "2" report "其他操作" with
            // CallbackError_Other.
            if (jsonObj.Keys.Contains("which"))
            {
                switch (jsonObj["which"].ToString().Trim())
                {
                    case "2":
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "退出游戏";
                        // Application.Quit returns to this method, so listeners are still notified
                        // below. In the Unity editor the quit request has no effect.
                        Application.Quit();
                        break;
                }
            }
            callback(errCodeCallback, errMsgCallback, data);
        }

        //查询实名制
        public virtual void onQueryUserIsAdultDone(string _jsonData)
        {
            logger("onQueryUserIsAdultDone: " + _jsonData);

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "无此用户数据";
            string data = string.Empty;

            // Each clause guards the next index, and && stops early, so a missing key, a non-array
            // ret or an empty ret falls through to "无此用户数据" instead of throwing. Only the first
            // element of ret is examined.
            if (jsonObj.Keys.Contains("error_code") && jsonObj["error_code"].ToString().Trim() == "0"
                && jsonObj.Keys.Contains("content") && jsonObj["content"].Keys.Contains("ret")
                && jsonObj["content"]["ret"].IsArray && jsonObj["content"]["ret"].Count > 0
                && jsonObj["content"]["ret"][0].Keys.Contains("status"))
            {
                //查询失败或无相关数据
                switch (jsonObj["content"]["ret"][0]["status"].ToString().Trim())
                {
                    // Example: {"error_code":"0","content":{"ret":[{"status":"2"}]}} gives
                    // CallbackSuccess with "已成年". Status "1" gives CallbackError_Other with "未成年",
                    // and any other status keeps "无此用户数据".
                    case "2":
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "已成年";
                        break;
                    case "1":
                        errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
                        errMsgCallback = "未成年";
                        break;
                }
            }

            callback(errCodeCallback, errMsgCallback, data);
        }

        //真实姓名注册
        public virtual void onRealNameRegisterDone(string _jsonData)
        {
            // Only logs; no callback is raised, so EventSdkCallback listeners never hear of this
            // result.
            logger("onRealNameRegisterDone: " + _jsonData);
        }

        //注销回调
        public virtual void onLogoutDone(string _jsonData)
        {
            logger("onLogoutDone: " + _jsonData);

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "注销失败";
            string data = string.Empty;

            // Only errno "0" counts as success; any other value, or no errno key, reports "注销失败".
            if (jsonObj.Keys.Contains(ERRCODE))
            {
                switch (jsonObj[ERRCODE].ToString().Trim())
                {
                    case "0":
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "注销成功";
                        break;
                }
            }
            callback(errCodeCallback, errMsgCallback, data);
        }

        //切换账号：目前没有用到
        public virtual void onSwitchAccountDone(string _jsonData)
        {
            // Only logs, with the "do" prefix used in the log text; listeners are not notified.
            logger("doSwitchAccountDone: " + _jsonData);
        }

        //邀请好友界面：获取可邀请列表：目前没有用到
        public virtual void onGetAvailableInvitedFriendsListDone(string _jsonData)
        {
            logger("doGetAvailableInvitedFriendsListDone: " + _jsonData);
        }

        //邀请好友：目前没有用到
        public virtual void onInviteFriendDone(string _jsonData)
        {
            logger("doInviteFriendDone: " + _jsonData);
        }

        //邀请好友界面（sdkui）：目前没有用到
        public virtual void onInviteFriendWithSDKUIDone(string _jsonData)
        {
            logger("doInviteFriendWithSDKUIDone: " + _jsonData);
        }

        //信誉排行榜接口：获取好友排行榜：目前没有用到
        public virtual void onGetFriendsTopListDone(string _jsonData)
        {
            logger("doGetFriendsTopListDone: " + _jsonData);
        }

        //信誉排行榜接口：目前没有用到
        public virtual void onGetGlobalTopListDone(string _jsonData)
        {
            logger("doGetGlobalTopListDone: " + _jsonData);
        }

        //信誉排行榜接口（sdkui）：目前没有用到
        public virtual void onGetFriendsTopListWithSDKUIDone(string _jsonData)
        {
            logger("doGetFriendsTopListWithSDKUIDone: " + _jsonData);
        }

        //获取玩家信息回调
        public virtual void onGetUserInfoDone(string _jsonData)
        {
            // The payload is only logged. The user info is neither parsed nor forwarded.
            logger("doGetUserInfoDone: " + _jsonData);
        }

        //一键分享：暂时没有用到
        public virtual void onShareBySNSDone(string _jsonData)
        {
            logger("doShareBySNSDone: " + _jsonData);
        }

        //定位回调
        public virtual void onGetLocationDone(string _jsonData)
        {
            // Unlike the other handlers, the payload is logged before the default values are set
            // and before parsing.
            logger("onGetLocationDone: " + _jsonData);

            SdkCallbackErrCode errCodeCallback = SdkCallbackErrCode.CallbackError_Other;
            string errMsgCallback = "定位失败";
            string data = string.Empty;

            JsonData jsonObj = JsonMapper.ToObject(_jsonData);

            // The key here is "errcode", which is spelled differently from the errno and
            // error_code keys above.
            if (jsonObj.Keys.Contains("errcode"))
            {
                switch (jsonObj["errcode"].ToString().Trim())
                {
                    // The three codes 161, 61 and 65 are success, and only they forward the full
                    // raw JSON string as data.
                    case "161":
                    case "61":
                    case "65":
                        errCodeCallback = SdkCallbackErrCode.CallbackSuccess;
                        errMsgCallback = "定位成功";
                        data = _jsonData;
                        break;
                    // Codes 162 to 167 change only the message; the error code stays
                    // CallbackError_Other and data stays empty.
                    case "162":
                    case "163":
                    case "164":
                    case "165":
                    case "166":
                    case "167":
                        errMsgCallback = "服务端定位失败";
                        break;
                }
            }

            callback(errCodeCallback, errMsgCallback, data);
        }




        // ----- 工具方法 -----
        /// <summary>
        /// 360 SDK返回的json数据中的中文文本为unicode编码的字符串，实际使用时，该方法将字符串转化为字符串
        /// </summary>
        /// <param name="_word"></param>
        /// <returns></returns>
        public string getZhWordFromLitJson(string _word)
        {
            // A verbatim string, so the separator is the two characters backslash and u, not an
            // already decoded escape.
            string reg = @"\u";
            //C#中把一个字符串按其中的指定字符分割成字符串数组可以用string的Split方法。比如把字符串str按照指定的字符串diviStr分割成字符串数组
            string[] arrStr = _word.Split(new string[] { reg }, System.StringSplitOptions.None);
            // No separator means a single element, and the input comes back unchanged.
            if (arrStr.Length > 1)
            {
                StringBuilder strB = new StringBuilder();
                strB.Append(arrStr[0]); //第一项为\u之前的字符串，无需处理            
                for (int i = 1; i < arrStr.Length; i++)    //从第二项开始，每项均为一个需要进行转化的编码
                {
                    // One bad part aborts the whole conversion. The original string is returned,
                    // not the partly built one.
                    if (!tryAppendUnicode(strB, arrStr[i]))
                    {
                        logger("parse zh word error, already parse word: " + strB.ToString());
                        return _word;
                    }
                }

                return strB.ToString();
            }
            else
            {
                return _word;
            }
        }

        private bool tryAppendUnicode(StringBuilder _strB, string _part)
        {
            int code;
            if (_part.Length < 4 || !int.TryParse(_part.Substring(0, 4), System.Globalization.NumberStyles.HexNumber, null, out code))
            {
                return false;
            }
            // Four hex digits never exceed 0xFFFF, so the cast to char cannot overflow. The two
            // halves of a surrogate pair come out as two separate escapes and are joined back in
            // order. Text after the four digits is copied as it is.
            _strB.Append((char)code).Append(_part.Substring(4));
            return true;
        }

        /// <summary>
        /// 根据开关状态输出log信息
        /// </summary>
        /// <param name="_msg"></param>
        private void logger(string _msg)
        {
            // mIsOpenLogOrNot starts true and nothing in this class changes it, so every message
            // is written at warning level.
            if (mIsOpenLogOrNot)
            {
                UnityEngine.Debug.LogWarning(_msg);
            }
        }
    }
}
