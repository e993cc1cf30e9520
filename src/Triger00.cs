using UnityEngine;

//触发点1
public class Triger00 : MonoBehaviour {

	private GameObject TutorialRM;
	private GameObject UIroot;
	private GameObject Dialog;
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
			// Health is set to 36 only on the runner's first entry. Later entries are ignored
			// because flag stays false.
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().SetRunnerHealth(36);
			flag = false;
		}
	}
}
