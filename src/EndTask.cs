using UnityEngine;

public class EndTask : MonoBehaviour {
	// Use this for initialization
	void Start () 
    {
	}

	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{
        // Hides the parent panel, then returns to MainScene.
        transform.parent.gameObject.SetActive(false); 
        Application.LoadLevel("MainScene");
	}
}
