using UnityEngine;

public class CreatRule : MonoBehaviour {
    public GameObject GroupRules;//是规则组

    void OnClick()
    {
        GameObject newGroupRules = Instantiate(GroupRules) as GameObject;
        // Parents the rules group three levels above this button, at a fixed position.
        newGroupRules.transform.parent = transform.parent.parent.parent;
        newGroupRules.transform.localScale = new Vector3(1, 1, 0);
        newGroupRules.transform.localPosition = new Vector3(21.3f, 29.21f, 0);
    }

    //新手引导动作执行代码
    void tutorialOnly() 
    {
        OnClick();
    }
}
