using UnityEngine;

//触发点3
public class Triger2 : MonoBehaviour {
	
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
			UIroot.transform.GetChild (14).gameObject.SetActive (true);
			// TutorialCon is looked up by name on each use. If that child is missing or renamed,
			// FindChild yields null and this line throws.
			UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider> ().enabled = true;
			flag = false;
		}
	}
}
