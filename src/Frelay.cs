using UnityEngine;

public class Frelay : MonoBehaviour {
    GameObject UIroot;
    GameObject TutorailRM;
	// Use this for initialization
	void Start () 
    {
        TutorailRM = GameObject.FindGameObjectWithTag("TutorailRM");
        UIroot = GameObject.FindGameObjectWithTag("UIroot");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        // PauseRun is called before Relay, and then the FRelay panel under the UI root is hidden.
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
        TutorailRM.transform.GetComponent<RM_Tutorial_RunManager>().Relay();
        UIroot.transform.FindChild("FRelay").gameObject.SetActive(false);
    }
}
