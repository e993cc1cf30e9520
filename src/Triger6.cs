using UnityEngine;

//触发点7
public class Triger6 : MonoBehaviour {
	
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
			UIroot.transform.GetChild (14).gameObject.SetActive (true);
			UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider> ().enabled = true;
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
			// This undoes the jump and slide locks that TirggerChangeButton sets. Like that class,
			// it goes through the static instance, not the tagged TutorialRM object.
			RM_Tutorial_RunManager.instance.IsLockJummp = false;
			RM_Tutorial_RunManager.instance.IsLockSlide = false;
			flag = false;
		}
	}
}
