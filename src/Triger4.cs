using UnityEngine;

//触发点5
public class Triger4 : MonoBehaviour {
	
	private GameObject TutorialRM;
	private GameObject UIroot;
	private bool flag = true;

	// Use this for initialization
	void Start ()
	{
		
		UIroot = GameObject.FindGameObjectWithTag ("UIroot");
		TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.name.CompareTo("Runner") == 0 && flag)
		{
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
		//显示铲跳键按钮
			UIroot.transform.FindChild("TwoButton").gameObject.SetActive(true);
			// Of TwoButton's first three children, only index 2 is left visible. Indexes 0 and 1
			// are hidden here rather than relying on their saved state.
			UIroot.transform.FindChild("TwoButton").GetChild(0).gameObject.SetActive(false);
			UIroot.transform.FindChild("TwoButton").GetChild(1).gameObject.SetActive(false);
			UIroot.transform.FindChild("TwoButton").GetChild(2).gameObject.SetActive(true);
			flag = false;
		}
	}
}
