/*
 * Static helpers for tutorials: one puts the text for a TutorialTextEnum into a dialog's label at
 * child 0 of child 0, and one finds a scene object's transform by name.
 */
using UnityEngine;




public class GetDialogAndRole : MonoBehaviour
{
    //角色计数器
    static byte SaveRoleID;
    public static void ShowDialog(TutorialTextEnum E, GameObject Dialog)
    {
        string data = RM_TutorialTextEnum.text(E);
        Dialog.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = data;
    }
    public static Transform lightObject(string name)
    {
        GameObject go = GameObject.Find(name);
        // GameObject.Find returns null for a missing or inactive object, and reading .transform
        // then throws.
        return go.transform;
    }


}
