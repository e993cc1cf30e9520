/*
 * Plays a timed transition screen on enable: it restarts the music, scales every title page to the
 * screen aspect, shows page 0 for two seconds, then reports completion to RM_GameManager and
 * destroys itself. Disabling it unloads unused assets and forces a garbage collection.
 */
using UnityEngine;

public class RM_GuochangController : MonoBehaviour {

    public GameObject[] titalPages;

    public static RM_GuochangController instance;


    void OnEnable() {
        RM_SoundManager.Stop();
        RM_SoundManager.PlayMusic("ClipStageIntro", "ClipStageLoop");

        for (int i = 0; i < titalPages.Length; i++)
        {
            // The scale is the aspect ratio times 3/4, so 4:3 gives 1 and 16:9 about 1.33.
            titalPages[i].transform.localScale = Vector3.one * ((float)Screen.width / (float)Screen.height * 3f / 4f);
        }
        StartCoroutine(page0());
    }

    private System.Collections.IEnumerator page0() {
        titalPages[0].SetActive(true);

        yield return new WaitForSeconds(2);

        RM_GameManager.instance.GuochangFinish();
        Destroy(gameObject);
    }

    void OnDisable() {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
