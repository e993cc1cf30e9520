using UnityEngine;

//触发点2
public class Triger1 : MonoBehaviour {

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
			// Index 14 is the child Trigger0 caches as its dialog, so reordering UIroot's children
			// breaks every trigger that uses it.
			UIroot.transform.GetChild (14).gameObject.SetActive (true);
			UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider> ().enabled = true;
			flag = false;
		}
	}
}
