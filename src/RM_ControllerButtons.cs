/*
 * Rotates leftPart and rightPart about z with iTween over rotateTime seconds. Nameplate mode tilts
 * them to -45 and +45 degrees, and normal mode returns both to zero.
 */
using UnityEngine;

public class RM_ControllerButtons : MonoBehaviour
{
    public GameObject leftPart;
    public GameObject rightPart;

    public float rotateTime = 0.8f;

    public void SwitchToNormalMode() 
    {
        iTween.RotateTo(leftPart, new Vector3(0, 0, 0), rotateTime);
        iTween.RotateTo(rightPart, new Vector3(0, 0, 0), rotateTime);
    }

    public void SwitchToNameplateMode() 
    {
        iTween.RotateTo(leftPart, new Vector3(0, 0, -45f), rotateTime);
        iTween.RotateTo(rightPart, new Vector3(0, 0, 45f), rotateTime);
    }
}
