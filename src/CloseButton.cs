using UnityEngine;

public class CloseButton : MonoBehaviour
{
	public GameObject uppet;
	// Use this for initialization
	void Start ()
	{
		;
	}
	
	// Update is called once per frame
	void Update ()
	{
		;
	}
	
	void OnClick()
	{
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		Destroy(uppet);
	}
	
	/// <summary>
	/// Lets the tutorial trigger the same close as a click.
	/// </summary>
	void tutorialOnly()
    {
        OnClick();
    }
}
