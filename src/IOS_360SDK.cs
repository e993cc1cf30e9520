/*
 * Bridges a Unity game and native iOS code. The extern functions, imported from the app's own
 * native code, push player, payment and user-name records to the native side and drive
 * interstitial ads. The private handlers take login, interstitial and video-ad events. A
 * successful login saves the user info under "QIDSave" and starts the game through
 * LoadingController. A finished video ad can send a reward packet whose callback raises the
 * "AdTimes" count.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOS_360SDK : MonoBehaviour {
	
	[DllImport("__Internal")]
	public static extern void _QHRecord_PlayerInfo(string id,int age, int gender,string source,string level,string server,string comment);
	[DllImport("__Internal")]
	public static extern void _QHRecord_PaymentInfo(int rmbCash,string goodsName, int goodsAmount, int source);
	[DllImport("__Internal")]
	public static extern void _QHRecord_UerNameInfo(string userName);

	
	[DllImport("__Internal")]
	public static extern void _loadInterstitial();
	
	[DllImport("__Internal")]
	public static extern void _clickInterstitial0();
	
	[DllImport("__Internal")]
	public static extern void _clickInterstitial1();
	
	[DllImport("__Internal")]
	public static extern void _clickInterstitial2();


	/// <summary>
	/// Collects interstitial event names: presenting resets it, the countdown and dismiss events
	/// append to it, and did-dismiss logs the whole sequence.
	/// </summary>
	string info = string.Empty;

	
	void iosLoginSuccess(string userInfo) {
        PlayerPrefs.SetString("QIDSave", userInfo);
        LoadingController.instance.startGame(userInfo);
	}

	void iosLoaginFail(){
        LoadingController.instance.reStartGame();
	}

	void tutorialMode() {
        // Guest mode saves "GUEST" as the ID but starts the game with empty user info.
        PlayerPrefs.SetString("QIDSave", "GUEST");
        LoadingController.instance.startGame(string.Empty);
	}

	void bindAccount(string userInfo){
		RM_Request.bindAccountRequest (userInfo, bindCallback);
	}

	void bindCallback(int state, byte[] content){
		Waiting.instance.StopWaiting (true);

		if (RM_NetworkManager.CheckState (state, content) == false) {
			return;
		}
	}

	void loadAdFailureWithError(){
		log ("Fail to load ads");
	}
	void csInterstitialDidPresentScreen(){
		info = "csInterstitialDidPresentScreen";
	}
	
	void csInterstitialCountDownFinished(){
		info += "csInterstitialCountDownFinished";
	}
	void csInterstitialWillDismissScreen(){
		info += "csInterstitialWillDismissScreen";
	}
	
	void csInterstitialDidDismissScreen(){
		info += "csInterstitialDidDismissScreen";
		log(info);
	}
	void csInterstitialClicked(){
		info = "csInterstitialClicked";
		log(info);
	}

	void requestVideoADError(string data){
		RM_SoundManager.PlayMusic ("ClipMainMenu", true);
		RM_MessageBoxManager.showTextMessageBox ("请求视频失败:" + data, 0);
	}

	void showVideoADError(string data){
		RM_SoundManager.PlayMusic ("ClipMainMenu", true);
		RM_MessageBoxManager.showTextMessageBox ("播放视频失败:" + data, 0);
	}

	void csVideoADPlayVideoADFinished(){
		RM_SoundManager.PlayMusic ("ClipMainMenu", true);
		// The reward request is sent only if "AdTimes" already exists and is below 3, so a missing
		// key sends nothing.
		if (PlayerPrefs.HasKey ("AdTimes") && PlayerPrefs.GetInt ("AdTimes") < 3) {
			Waiting._startWaiting (true);
			RM_ByteBuffer byteBuffer = new RM_ByteBuffer (256);
			RM_Common.NetworkManager.SendPacket (67, byteBuffer.data, callback);
		}
	}

	void callback(int state, byte[] content){
		// Stops the waiting indicator before the state check, so it ends even when the check fails
		// and returns early.
		Waiting._StopWaiting (true);
		
		if (RM_NetworkManager.CheckState (state, content) == false) {
			return;
		}

		RM_MessageBoxManager.showTextMessageBox (RM_StringEnum.text (StringEnum.Gift) + RM_StringEnum.text (StringEnum.AlreadySent).Substring (0, 1) + RM_Config.charStrings [68].characterString, 0);
		PlayerPrefs.SetInt ("AdReward", System.DateTime.Now.DayOfYear);
		// Runs after the reward day is stored; for example, a count of 2 becomes 3, and the check
		// below then hides AdBtn.
		PlayerPrefs.SetInt ("AdTimes", PlayerPrefs.GetInt ("AdTimes") + 1);

		// The button is hidden only when the right-menu clone exists in the scene.
		if (PlayerPrefs.GetInt ("AdTimes") >= 3 && GameObject.Find("_MainScene_RightMenu(Clone)") != null) {
			GameObject.Find("_MainScene_RightMenu(Clone)").transform.FindChild("AdBtn").gameObject.SetActive(false);
		}
	}

	void log(string text){
	}
}
