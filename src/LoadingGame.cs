using UnityEngine;
using System.Collections;
using System.IO;

public class LoadingGame : MonoBehaviour
{
    public UILabel label_Tips;
    public UILabel label_Loading;

    int loadCount = 0;
    string loadstr = "Loading...";

    void Start ()
    {
        StartCoroutine (LoadGameScene());
        RandomTips ();
        label_Loading.text = string.Empty;
    }

    void Update ()
    {
        if (Time.frameCount%30 == 0)
        {
            loadCount++;
            // loadCount cycles 0 to 3 every 30 frames; the Substring keeps "Loading" plus that
            // many dots.
            loadCount = loadCount % 4;
            string str = loadstr.Substring (0, (loadstr.Length - 3) + loadCount);
            label_Loading.text = string.Empty;
        }
        if (Time.frameCount%150 == 0)
        {
            RandomTips ();
        }
    }

    IEnumerator LoadGameScene ()
    {

        //曖昧なロード状態の回避
        BundleAsset bundle = (BundleAsset)ResourceManager.FindAsset("stage_block", eContentType.AssetBundles);
        // Loads the bundle here only when it was found but has no content yet.
        if ((bundle != null) && (bundle.Content == null) )
        {
            string pathLocal = string.Empty;
            if (bundle.LocalStreamingAsset)
            {
                pathLocal = bundle.PathNameLocalStreamingAssets;
            }
            else
            {
                string urlFile = "file:///" + bundle.PathNameLocal.Replace(Path.DirectorySeparatorChar, '/');
                pathLocal = urlFile;
            }
            WWW loadFile = new WWW(pathLocal);
            yield return loadFile;
            
            if (loadFile.error != null)
            {
                Debug.LogError(loadFile.error);
                loadFile.Dispose();
                // On failure the level is still loaded, without the bundle content.
            }
            else
            {
                bundle.Content = AssetBundle.CreateFromMemoryImmediate(loadFile.bytes);
                loadFile.Dispose();
            }
            loadFile = null;
        }

        AsyncOperation async =null;
        if (RM_GlobalData.tutorialState > 1)
        {
            async = Application.LoadLevelAsync("Game");
        }
        else
        {
            async = Application.LoadLevelAsync("TutorialGame");
        }
        yield return async; 
    }

    void RandomTips ()
    {
        // The int max is exclusive, so this picks 1..Length; an empty tip list still yields index
        // 0.
        int randomIndex = Random.Range (1, RM_Config.loadingTips.Length + 1);
        RM_Config.LoadingTip tip = RM_Config.loadingTips [randomIndex - 1];
        label_Tips.text = tip.tip;
    }
}
