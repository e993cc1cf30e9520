/*
 * Handles the purchase callbacks that come back from native code. GoOnSuccess sends the returned
 * string, together with SdkChoice.instance.orderName, to the server as packet 61. On an accepted
 * reply, buyGoodsCallback reports the payment to both tracking bridges, shows a success box and
 * calls SdkChoice.instance.PayCallback. The failure and network callbacks stop the waiting overlay
 * and show a message, which messageBoxInGame places either in-game or in the shared message box.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AppStore : MonoBehaviour {
	
	[DllImport("__Internal")]
	public static extern bool CanPurchase();
	[DllImport("__Internal")]
	public static extern void BuySomething(string PID,string ObjName,string FunName,string ValName);

	[DllImport("__Internal")]
	public static extern void RestoreBuy();

	void GoOn(){
	}
	
	void GoOnSuccess(string s){
		Waiting.instance.StopWaiting(true);
		// A null or empty result is replaced with "Error", so a request is still sent to the
		// server.
		if (s == null || s.Length == 0)
			s = "Error";
		buyGoodsRequest(s);
	}

	void GoOnFail(string s){
		Waiting.instance.StopWaiting(true);
		messageBoxInGame (RM_StringEnum.text (StringEnum.PurchaseFailed) + " " + s);
	}

	void GoOnRestore(){
		Waiting.instance.StopWaiting(true);
	}

    void CheckNet()
    {
        Waiting.instance.StopWaiting(true);
        messageBoxInGame(RM_StringEnum.text(StringEnum.CheckNet));
    }

	void buyGoodsRequest(string message){
		Waiting.instance.StartWaiting ();
		
		RM_ByteBuffer byteBuffer = new RM_ByteBuffer (256);
		byteBuffer.writeString (SdkChoice.instance.orderName);
		byteBuffer.writeString (message);

		RM_Common.NetworkManager.SendPacket (61, byteBuffer.data, buyGoodsCallback);
	}
	void buyGoodsCallback(int state, byte[] content){
        // These are cleared before the state check, so the overlay and the payment flag reset even
        // when the server rejects the order.
        Waiting.instance.inIOSpayment = false;
		Waiting.instance.StopWaiting (true);
		
		if (RM_NetworkManager.CheckState (state, content) == false) {
			return;
		}

		// The amount is payCount times 100, so 6 becomes 600, while the next call passes payCount
		// unscaled.
		ADTracking.ADTOnPay (RM_Common.NetworkManager.guid.ToString (), SdkChoice.instance.orderName, SdkChoice.instance.payCount * 100, "CNY", "360");
		
		IOS_360SDK._QHRecord_PaymentInfo (SdkChoice.instance.payCount, SdkChoice.instance.productName, 1, 1);

		messageBoxInGame (RM_StringEnum.text (StringEnum.PurchaseSuccessful));
		SdkChoice.instance.PayCallback ();
	}

    void iosLogger(string message)
    {
        messageBoxInGame(message);
    }

	void messageBoxInGame(string s){
		// Inside the Game scene a panel is built under the UIroot object and is destroyed by its
		// own click; in other scenes the shared message box is used.
		if (Application.loadedLevelName.Equals ("Game")) {
			GameObject box = Instantiate (Resources.Load ("Dialog/GameWarningPanel")) as GameObject;
			box.transform.parent = GameObject.FindGameObjectWithTag ("UIroot").transform;
			box.transform.localScale = Vector3.one;
			box.transform.localPosition = Vector3.zero;
			box.transform.FindChild ("TextLabel").GetComponent<UILabel> ().text = s;
            UIEventListener.Get(box).onClick = ((GameObject g) =>
            {
                Destroy(g);
            });
		} else {
			RM_MessageBoxManager.showTextMessageBox (s, 0);
		}
	}
}
