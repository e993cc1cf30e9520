using UnityEngine;

public class TriggerPause : MonoBehaviour {
	private GameObject TutorialRM;
	private GameObject UIroot;

	private bool flag=true ;
	// Use this for initialization
	void Start () {
		
		// Both lookups need the tagged objects to be present when Start runs.
		UIroot = GameObject.FindGameObjectWithTag ("UIroot");
		TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name.CompareTo("Runner")==0&&flag)
		{

		}
	}


	/// <summary>
	/// Pauses the run through the tutorial run manager.
	/// </summary>
	void qteMethod()
	{
		TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
	}
}
