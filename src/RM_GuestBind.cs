/*
 * Shows a bind button only in guest mode. A click starts the SDK login. DoBind then sends the
 * account-bind request, and once the server accepts it, bindCallback hides the button and leaves
 * guest mode.
 */
using UnityEngine;

public class RM_GuestBind : MonoBehaviour {
	
	public static RM_GuestBind instance;

	// Use this for initialization
	void  Awake () {
		instance = this;
		if(!RM_GlobalData.guestMode)
			this.gameObject.SetActive(false);
		else
			UIEventListener.Get(this.gameObject).onClick = bind;
	}

	void bind(GameObject g) {
		RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker> ().doLogin ();
	}

	public void DoBind (string userInfo) {
        // Does nothing while a relink is in progress; otherwise it shows the waiting indicator,
        // which bindCallback stops.
        if (RM_Common.instance.relink)
            return;
		Waiting.instance.StartWaiting();
		RM_Request.bindAccountRequest(userInfo, bindCallback);
	}
	
	void bindCallback(int state,byte[] content) {
		Waiting.instance.StopWaiting(true);
		if(!RM_NetworkManager.CheckState(state, content)){
			return;
		}
		RM_GlobalData.guestMode = false;
		this.gameObject.SetActive(false);
	}
}
