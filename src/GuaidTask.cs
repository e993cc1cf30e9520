using UnityEngine;

public class GuaidTask : MonoBehaviour {
    GameObject UIroot;
	
	// Use this for initialization
	void Start () {
        UIroot = GameObject.FindGameObjectWithTag("UIroot");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        transform.parent.gameObject.SetActive(false); 
        // Child index 14 of the UI root is fixed, so reordering those children changes what is
        // shown.
        UIroot.transform.GetChild(14).gameObject.SetActive(true);
        UIroot.transform.FindChild("TutorialCon").GetComponent<BoxCollider>().enabled = true;
    }
}
