/*
 * Builds a package name from the current channel on click, asks an update endpoint for a download
 * address, then passes that address to a file downloader. The downloader's progress and completion
 * events update the slider and label. On success, the saved file path goes to the SDK installer.
 */
using UnityEngine;
using System.Collections;

public class Download : MonoBehaviour
{
	private string path;

	public GameObject Jindu;
	public GameObject InfoText;
	public GameObject State;

    RM_HttpFileDownloader downloader;

    void OnClick()
    {
        StartCoroutine(getPath());
    }

    IEnumerator getPath()
    {
        string packageName = string.Empty;
        packageName = "com.telnevia.runningman.seltenor." + RM_Config.channelmanagers[(int)SdkChoice.instance.detailClientType].packageName;
        
        downloader = GetComponent<RM_HttpFileDownloader>();
        downloader.OnComplatedEvent += OnCompleteEvent;
        downloader.OnProgressEvent += OnProgressEvent;

        Debug.Log(Application.persistentDataPath);
        WWWForm testWWWForm = new WWWForm();
        testWWWForm.AddField(string.Empty, 0);
        WWW www = new WWW("https://android.run.telnevia.example/update.php?id=" + packageName, testWWWForm);
        yield return www;
        // Only a non-empty response is used; its body is taken as the file's URL, and the file is
        // saved under the persistent data path.
        if (www.bytesDownloaded > 0)
        {
            downloader.DownloadFile(www.text, Application.persistentDataPath);
            Jindu.transform.parent.gameObject.SetActive(true);
            path = Application.persistentDataPath;
			Jindu.GetComponent<UISlider> ().value = 0;
        }
    }

    void OnProgressEvent(long totalBytes, long currentBytes)
    {
        Debug.Log("Progress: " + currentBytes + " / " + totalBytes);
        // The float cast avoids integer division, so 512 of 2048 bytes gives 0.25 rather than 0.
        Jindu.GetComponent<UISlider>().value = currentBytes / (float)totalBytes;

        Debug.Log(Jindu.GetComponent<UISlider>().value);

        InfoText.GetComponent<UILabel>().text = string.Empty + currentBytes + "/" + totalBytes;
    }

    void OnCompleteEvent(bool result, string reason)
    {
        Debug.Log(result + " : " + reason);

        // On failure the label and State object are left unchanged.
        if (result)
        {
            InfoText.GetComponent<UILabel>().text = RM_StringEnum.text(StringEnum.Loadingfinished);
            State.SetActive(false);
			debuglogandroid.Log(downloader.targetFilePath);
            RM_Common.instance.GetComponent<ChannelSDK.RM_SdkInvoker>().doInstallAPK(downloader.targetFilePath);
            Debug.Log(downloader.targetFilePath);
        }
    }

}
