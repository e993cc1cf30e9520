using UnityEngine;

public class DoubleJumpBtn : MonoBehaviour {
    GameObject TutorailRM;

	// Use this for initialization
	void Start () {
        TutorailRM = GameObject.FindGameObjectWithTag("TutorailRM");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        // Jump is unlocked before OnJumpButton is called. Then this prompt hides and the regular
        // jump button is shown.
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
        //解锁跳
        RM_Tutorial_RunManager.instance.IsLockJummp = false;
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().OnJumpButton();
        transform.parent.gameObject.SetActive(false);
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().DisplayUI(RM_Tutorial_RunManager.RunUIEnum.JumpButton, true);
    }
}
