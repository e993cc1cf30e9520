using UnityEngine;

//触发点1
public class Trigger0 : MonoBehaviour {

	private GameObject TutorialRM;
	private GameObject UIroot;
	private GameObject Dialog;
	private bool flag = true;
	
	// Use this for initialization
	void Start ()
	{
		
		UIroot = GameObject.FindGameObjectWithTag ("UIroot");
		TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");
		// The dialog is cached in Start, so it stays bound to whatever sat at child 14 then, even
		// if UIroot's children change later.
		Dialog = UIroot.transform.GetChild (14).gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.name.CompareTo("Runner") == 0 && flag)
		{
			Dialog.SetActive(true);
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
			UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider> ().enabled = true;
			GetDialogAndRole.ShowDialog (RM_TutorialTextEnum.TutorialTextEnums [0], Dialog);
			flag = false;
		}
	}
}
