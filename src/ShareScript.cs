using UnityEngine;
using System.Collections;

/// <summary>
/// The share screen over the end-of-run results: it shows a copy of the result panel, shares a
/// screenshot through ShareSDK (Share) and, when closed, calls Callback, which brings the results
/// back.
/// </summary>
public class ShareScript : MonoBehaviour {
	public RM_MessageBoxManager.Callback Callback;

	public Transform resultRoot;
	public GameObject shareButton;
	public GameObject closeButton;

	void Awake() {
		UIEventListener.Get(shareButton).onClick = share;
		UIEventListener.Get(closeButton).onClick = close;
	}

	public void setResultPanel(GameObject panel) {
		panel.transform.parent = resultRoot;
		panel.transform.localPosition = Vector3.zero;
		panel.transform.localScale = Vector3.one;
	}

	void share(GameObject button) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		StartCoroutine(shareScreenshot());
	}

	IEnumerator shareScreenshot() {
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();
		string path = Application.persistentDataPath + "/share.png";
		System.IO.File.WriteAllBytes(path, screenshot.EncodeToPNG());
		Share.instance.ShowShareMenu(path);
	}

	void close(GameObject button) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		Callback();
		Destroy(gameObject);
	}
}
