/*
 * Instantiates the tutorialDialog prefab, hidden, as a sibling of this object, except when
 * tutorialState is 255.
 */
using UnityEngine;

public class UITutorialController : MonoBehaviour {
    public GameObject tutorialDialog;

    GameObject mDialog = null;
    void Start()
    {
        if (RM_GlobalData.tutorialState != 255) {
            mDialog = (GameObject)GameObject.Instantiate(tutorialDialog);
            mDialog.transform.parent = this.transform.parent;
            mDialog.transform.localScale = Vector3.one;
            mDialog.transform.localPosition = Vector3.zero;
            mDialog.SetActive(false);
        }
    }    
}
