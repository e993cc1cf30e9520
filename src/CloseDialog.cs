/*
 * On click, plays the button sound and destroys the parent object, closing the dialog that holds
 * this button.
 */
using UnityEngine;

public class CloseDialog : MonoBehaviour {
	
	void OnClick()
	{
		RM_SoundManager.PlaySound("ClipButtonClick",false);
		Destroy(transform.parent.gameObject);
	}
}
