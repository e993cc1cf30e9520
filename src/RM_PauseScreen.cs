/*
 * Pause menu actions. Continue hides AndroidMode and shows a countdown copy for 3 seconds, then
 * calls the game manager's PauseScreenButton and shows AndroidMode again. Exit stops sound, clears
 * isGQmodel and loads MainScene.
 */
using UnityEngine;
using System.Collections;

public class RM_PauseScreen : MonoBehaviour
{
    public GameObject AndroidMode;
    public GameObject CutDown;
    public void OnClick_Continue()
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        StartCoroutine("wait");
    }

    /// <summary>
    /// The countdown copy is destroyed on its own 3-second timer, matching the wait below.
    /// </summary>
    IEnumerator wait()
    {
        GameObject mCutdown = Instantiate(CutDown) as GameObject;
        AndroidMode.SetActive(false);
        mCutdown.transform.parent = transform;
        mCutdown.transform.localPosition = new Vector3(-60, 60, 0);
        Destroy(mCutdown,3.0f);
        yield return new WaitForSeconds(3) ;
        RM_GameManager.instance.PauseScreenButton();
        AndroidMode.SetActive(true);
    }
    
    public void OnClick_Exit()
    {
        RM_SoundManager.PlaySound("ClipButtonClick");
        RM_SoundManager.Stop();
        RM_GlobalData.isGQmodel = false;
        Application.LoadLevel("MainScene");
    }

}
