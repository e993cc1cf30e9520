using UnityEngine;

//触发点4
public class Triger3 : MonoBehaviour {
	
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


	/// <summary>
	/// UIroot and TutorialRM are assigned only in Start. If either tag is missing they stay null
	/// and this handler throws.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.name.CompareTo("Runner") == 0 && flag)
		{
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
			UIroot.transform.GetChild (14).gameObject.SetActive (true);
			UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider> ().enabled = true;
			flag = false;
		}
	}
}
