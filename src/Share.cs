/*
 * Wraps the ShareSDK plugin. Awake sets the static instance, opens the SDK and keeps the object
 * across scene loads. Start then configures Sina Weibo and WeChat on the opened SDK. ShowShareMenu
 * shows an image-share dialog whose outcome reaches ShareResultHandler, which only logs it.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class Share : MonoBehaviour
{

    public static Share instance;

    void Awake()
    {
        instance = this;
        // Sets the name of the GameObject the plugin reports results back to.
        ShareSDK.setCallbackObjectName("ShareSDK");
        ShareSDK.open(@"YOUR_SHARESDK_APPKEY");// here must replace your sharesdk appkey
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        //设置新浪微博平台
        Hashtable sinaConf = new Hashtable();
        sinaConf.Add("app_key", "YOUR_SINA_APP_KEY");
        sinaConf.Add("app_secret", "YOUR_SINA_APP_SECRET");
        sinaConf.Add("redirect_uri", "http://www.sharesdk.cn");
        ShareSDK.setPlatformConfig(PlatformType.SinaWeibo, sinaConf);

        //设置微信会话
        Hashtable wechatConf1 = new Hashtable();
        wechatConf1.Add("app_id", "YOUR_WECHAT_APP_ID");
        // WeChat session and timeline share one configuration table, so both use the same app id.
        ShareSDK.setPlatformConfig(PlatformType.WeChatSession, wechatConf1);

        //设置微信朋友圈
        ShareSDK.setPlatformConfig(PlatformType.WeChatTimeline, wechatConf1);
    }

    public void ShowShareMenu(string imageFile)
    {
        Debug.Log(true);
        Hashtable content = new Hashtable();
        content["content"] = "奔跑吧兄弟";
        content["image"] = imageFile;
        content["title"] = "test title";
        content["description"] = "test description";
        content["url"] = "http://sharesdk.cn";
        // Marks the share as an image, so the file given as imageFile is the main content.
        content["type"] = System.Convert.ToString((int)ContentType.Image);
        content["siteUrl"] = "";
        content["site"] = "";
        content["musicUrl"] = "";
        Debug.Log(true);
        ShareResultEvent e = new ShareResultEvent(ShareResultHandler);
        Debug.Log(true);
        ShareSDK.showShareView(PlatformType.Any, content, e);
        Debug.Log(true);
    }

    private void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        // Success, failure and cancel are only logged; any other state is ignored.
        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJSON.jsonEncode(shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);

        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }

    void Destroy()
    {
        ShareSDK.close();
    }
}
