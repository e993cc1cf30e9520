using UnityEngine;

public class JumpBtn : MonoBehaviour {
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
        // Jump must be unlocked before OnJumpButton is called. After the jump, this prompt hides
        // and the jump button is shown.
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
        //解锁跳
        RM_Tutorial_RunManager.instance.IsLockJummp = false;
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().OnJumpButton();
        transform.parent.gameObject.SetActive(false);
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().DisplayUI(RM_Tutorial_RunManager.RunUIEnum.JumpButton, true);
    }
}
