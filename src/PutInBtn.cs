/*
 * On click, destroys the object two levels above the button, first showing BoxSprite and hiding
 * BoxAnimation when an EqpLottoryRequest sits three levels up; tutorialOnly runs the same click.
 */
using UnityEngine;

public class PutInBtn : MonoBehaviour
{
    void OnClick()
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        if (transform.parent.parent.parent.GetComponent<EqpLottoryRequest>() != null)
        {
            transform.parent.parent.parent.parent.FindChild("BoxSprite").gameObject.SetActive(true);
            transform.parent.parent.parent.GetComponent<EqpLottoryRequest>().BoxAnimation.SetActive(false);
        }
        Destroy(transform.parent.parent.gameObject);
    }
    void tutorialOnly()
    {
        OnClick();
    }
}
