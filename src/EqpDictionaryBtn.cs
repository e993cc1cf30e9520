using UnityEngine;

public class EqpDictionaryBtn : MonoBehaviour {
    public GameObject accessoryDictionary;

	void OnClick()
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        // Hides the parent menu before opening the dictionary dialog. The dialog is pushed so the
        // back button can close it.
        transform.parent.gameObject.SetActive(false);
        GameObject diagObj = AccessoryMethod.createDialog(accessoryDictionary);
        BackButtonScript.Push(diagObj);
    }
}
