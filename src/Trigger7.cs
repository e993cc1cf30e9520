using UnityEngine;


public class Trigger7 : MonoBehaviour {
	private GameObject TutorialRM;
	private GameObject UIroot;

	private RM_Tutorial_RunManager tutoGuaid;
	private bool flag=true ;

	// Use this for initialization
	void Start () {
			

		UIroot = GameObject.FindGameObjectWithTag ("UIroot");
		TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");
		tutoGuaid=TutorialRM.GetComponent<RM_Tutorial_RunManager>();
		}
	
	// Update is called once per frame

	void Update () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		// Fires once, only while npcPause is set and the collider's name is exactly "Runner"
		// (case-sensitive).
		if(tutoGuaid.npcPause&&other.gameObject.name.CompareTo("Runner")==0&&flag)
		{
			//中断跑图
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
		
			flag=false;
			tutoGuaid.npcPause=false;
			Do();
		}
	}

	void Do()
	{
		// The panel is picked by child index 15, so UIroot's child order matters.
		UIroot.transform.GetChild(15).gameObject.SetActive(true);
		//最后武器提示
		UIroot.transform.GetChild(15).GetChild(2).gameObject.SetActive(false);
		//继续跑图
		UIroot.transform.GetChild(15).GetChild(0).gameObject.SetActive(true);
		// Jumping and sliding unlock only after this zone opens its panel.
		RM_Tutorial_RunManager.instance.IsLockJummp=false;
		RM_Tutorial_RunManager.instance.IsLockSlide=false;
	}


}
