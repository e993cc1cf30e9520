using UnityEngine;
using System.Collections;

//触发点6
public class Trigger5 : MonoBehaviour {
	
	private GameObject TutorialRM;
	private GameObject UIroot;
	public GameObject LevelupEffect;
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
			//显示等级橙板第1张
			UIroot.transform.FindChild("TaskBoard").gameObject.SetActive(true);
			UIroot.transform.FindChild("TaskBoard").GetChild(0).GetChild(0).gameObject.SetActive(false);
			UIroot.transform.FindChild("TaskBoard").GetChild(0).GetChild(1).gameObject.SetActive(true);
			//等级经验上升烟火效果
			GameObject EffectSet=Instantiate(LevelupEffect) as GameObject;
			// The effect is attached to child 0 of this trigger's parent and centred on it.
			EffectSet.transform.parent = transform.parent.GetChild(0);
			EffectSet.transform.localPosition = Vector3.zero;
			EffectSet.GetComponent<ParticleSystem>().Play();
			
			// The effect lives 1 second. This trigger is destroyed after 0.5 seconds, and flag
			// blocks re-entry until then.
			Destroy(EffectSet,1);
			StartCoroutine(pausetime());
			flag = false;
		}
	}

	IEnumerator pausetime()
	{
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
