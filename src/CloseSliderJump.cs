using UnityEngine;

public class CloseSliderJump : MonoBehaviour {
	GameObject TutorialRM;
	bool state=true;
	void Start () {
         TutorialRM=GameObject.FindGameObjectWithTag("TutorailRM");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Locks jump and slide the first time Runner enters. state stops this from repeating.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.CompareTo("Runner")==0 && state)
        {
            //禁用技能
            RM_Tutorial_RunManager.instance.IsLockJummp = true;
            RM_Tutorial_RunManager.instance.IsLockSlide = true;
            state = false;
        }
    }
}
