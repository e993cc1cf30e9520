using UnityEngine;

public class CreateMailBoard : MonoBehaviour {
    //邮箱信件
    public GameObject MailBox;
    Transform UIroot;
	// Use this for initialization
	void Start () {
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    { 
        //邮箱信件生成
        GameObject newMail = Instantiate(MailBox) as GameObject;
        // UIroot is found in Start, so a click before Start has run would fail here.
        newMail.transform.parent = UIroot;
        newMail.transform.localScale = new Vector3(1, 1, 1);
        newMail.transform.localPosition = new Vector3(19, -105, 0);
    }
}
