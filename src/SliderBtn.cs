using UnityEngine;

public class SliderBtn : MonoBehaviour {
    GameObject TutorailRM;
	void Start () {
        TutorailRM = GameObject.FindGameObjectWithTag("TutorailRM");
	}
	
	// Update is called once per frame
	void Update () {

	}
    void OnClick()
    {
        // Slide is unlocked before OnSlideButton(1.5f) is called. Then this prompt hides and the
        // slide button is shown.
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
        RM_Tutorial_RunManager.instance.IsLockSlide = false;
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().OnSlideButton(1.5f);
        transform.parent.gameObject.SetActive(false);
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().DisplayUI(RM_Tutorial_RunManager.RunUIEnum.SlideButton, true);
    }
}
