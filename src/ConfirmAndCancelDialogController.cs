using UnityEngine;

/// <summary>
/// Message box with OK and Cancel: OK works as in WraningOnlyOk; Cancel calls its own callback.
/// Both close the box.
/// </summary>
public class ConfirmAndCancelDialogController : WraningOnlyOk {
	public GameObject cancelButton;

	private RM_MessageBoxManager.Callback cancelCallback;

	void OnEnable() {
		UIEventListener.Get(cancelButton).onClick = cancelFunction;
	}

	public void setInfomation(RM_MessageBoxManager.Callback onConfirmCallback, RM_MessageBoxManager.Callback onCancelCallback, string str, int costType) {
		setInfomation(onConfirmCallback, str, costType);
		cancelCallback = onCancelCallback;
	}

	private void cancelFunction(GameObject obj) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		if(cancelCallback != null) {
			cancelCallback();
		}
		Destroy(gameObject);
	}
}
