using UnityEngine;
using System.Collections;

public class TriggerBox : MonoBehaviour {
	private GameObject TutorialRM;
	private GameObject UIroot;
	public GameObject LevelupEffect;
	private bool flag=true ;

	// Use this for initialization
	void Start () {
		UIroot = GameObject.FindGameObjectWithTag ("UIroot");
		TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		// flag blocks repeat entries during the half second before the zone is destroyed.
		if(other.gameObject.name.CompareTo("Runner")==0&&flag)
		{
			//中断跑图
			TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().PauseRun();
			UIroot.transform.GetChild(14).gameObject.SetActive(true);
			UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider>().enabled=true;

			GameObject go=Instantiate(LevelupEffect)as GameObject;
			// The effect sits at the origin of the parent's first child and moves with it.
			go.transform.parent=transform.parent.GetChild(0);
			go.transform.localPosition=Vector3.zero;
			go.GetComponent<ParticleSystem>().Play();
			
			// The effect lasts one second, and pausetime destroys this zone after half a second.
			Destroy(go,1f);
			StartCoroutine( pausetime());
			flag=false;

		}
	}
	IEnumerator pausetime(){
		yield return new WaitForSeconds(0.5f );
		Destroy(gameObject);

	}
}
