/*
 * Shows one outfit for a role: its name, description, the skill lines of its three equipments at
 * max level, their summed popularity, an optional skill and a 3D role model. setRoleInfo stores
 * the role and outfit ids and creates the model 0.15 seconds later. Start then reads the outfit
 * config, so setRoleInfo must run before the object's first frame or clothId stays 0. On disable,
 * the callback set by setClothCallBack fires and the model is destroyed.
 */
using System;
using UnityEngine;

public class RM_RoleClothDetail : MonoBehaviour
{
    public delegate void DestroyFromClothSceneCallBack();

    private DestroyFromClothSceneCallBack clothCallBack;

    public void setClothCallBack(DestroyFromClothSceneCallBack callback)
    {
        clothCallBack = callback;
    }

    private UILabel title;
    private UILabel pop;
    private UILabel skill1;
    private UILabel skill2;
    private UILabel skill3;
    private UILabel skill4;
    private UILabel describe;

    GameObject myrole;

    /// <summary>
    /// Finds the labels by fixed child names. The prefab must contain Label, title/PopLabel, Skill1
    /// to Skill4 and Condition, and where GetChild(0) is used the label must be the first child.
    /// </summary>
    void Awake()
    {
        title = this.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        pop = this.transform.FindChild("title").FindChild("PopLabel").GetComponent<UILabel>();
        skill1 = this.transform.FindChild("Skill1").GetChild(0).gameObject.GetComponent<UILabel>();
        skill2 = this.transform.FindChild("Skill2").GetChild(0).gameObject.GetComponent<UILabel>();
        skill3 = this.transform.FindChild("Skill3").GetChild(0).gameObject.GetComponent<UILabel>();
        skill4 = this.transform.FindChild("Skill4").GetChild(0).gameObject.GetComponent<UILabel>();
        describe = this.transform.FindChild("Condition").GetChild(0).gameObject.GetComponent<UILabel>();
    }

    void Start()
    {
        RM_Config.Cloth clothInfo = RM_ConfigCloth.GetConfigCloth(clothId);
        title.text = clothInfo.name;
        describe.text = clothInfo.desc;

        RM_Config.Equipment eq1 = RM_EqpProperty.GetConfigEqp(clothInfo.eqpId1);
        // Each equipment's popularity is taken at its max level, so pop 10 with popPerLevel 2 and
        // maxLevel 5 gives 18.
        totalPop += eq1.pop + eq1.popPerLevel * (RM_EqpProperty.getEqpMaxLevel(eq1.id).maxLevel - 1);
        skill1.text = AccessoryMethod.showSpecialInfo(eq1.specAttr_1, eq1.paramOne_1) + AccessoryMethod.showSpecialData(RM_EqpProperty.getEqpMaxLevel(eq1.id).maxLevel, eq1.specAttr_1, eq1.paramOne_1, eq1.paramOnePerLevel_1, eq1.paramTwo_1, eq1.paramTwoPerLevel_1);

        RM_Config.Equipment eq2 = RM_EqpProperty.GetConfigEqp(clothInfo.eqpId2);
        totalPop += eq2.pop + eq2.popPerLevel * (RM_EqpProperty.getEqpMaxLevel(eq2.id).maxLevel - 1);
        skill2.text = AccessoryMethod.showSpecialInfo(eq2.specAttr_1, eq2.paramOne_1) + AccessoryMethod.showSpecialData(RM_EqpProperty.getEqpMaxLevel(eq2.id).maxLevel, eq2.specAttr_1, eq2.paramOne_1, eq2.paramOnePerLevel_1, eq2.paramTwo_1, eq2.paramTwoPerLevel_1);

        RM_Config.Equipment eq3 = RM_EqpProperty.GetConfigEqp(clothInfo.eqpId3);
        totalPop += eq3.pop + eq3.popPerLevel * (RM_EqpProperty.getEqpMaxLevel(eq3.id).maxLevel - 1);
        skill3.text = AccessoryMethod.showSpecialInfo(eq3.specAttr_1, eq3.paramOne_1) + AccessoryMethod.showSpecialData(RM_EqpProperty.getEqpMaxLevel(eq3.id).maxLevel, eq3.specAttr_1, eq3.paramOne_1, eq3.paramOnePerLevel_1, eq3.paramTwo_1, eq3.paramTwoPerLevel_1);

        pop.text = totalPop + "";

        // Skill ids index roleSkills from 1. Without a skill the fourth line is hidden, and a
        // skill with no desc is described at level 1.
        if (clothInfo.skillId != 0)
        {
            RM_Config.RoleSkill RoleSkill = RM_Config.roleSkills[clothInfo.skillId - 1];
            skill4.text = RM_StringEnum.text(StringEnum.Skill) + (RoleSkill.desc.Equals(string.Empty) ? AccessoryMethod.showSpecialInfo(RoleSkill.effect, RoleSkill.param1) + AccessoryMethod.showSpecialData(1, RoleSkill.effect, RoleSkill.param1, RoleSkill.addPerLevel1, RoleSkill.param2, RoleSkill.addPerLevel2) : RoleSkill.desc);
        }
        else
        {
            skill4.gameObject.SetActive(false);
        }


    }

    void OnDisable()
    {
        // Runs the optional callback, then removes the model created by initmyRole.
        if (clothCallBack != null)
        {
            clothCallBack();
        }
        Destroy(myrole);
    }

    byte roleId;
    byte clothId;



    public void setRoleInfo(byte roleId, byte clothId)
    {
        this.roleId = roleId;
        this.clothId = clothId;
        // Invoke finds the method by its name string, so renaming initmyRole breaks this delayed
        // call.
        Invoke("initmyRole", 0.15f);
    }

    public void initmyRole()
    {
        // Creates the model for this role and outfit, draws it with render queue 5000 and places
        // it at a fixed world position.
        myrole = RoleManager.createRole("RoleCH1", roleId, clothId);
        myrole.GetComponent<ControlParticle>().renderQueue = 5000;
        myrole.transform.position = new Vector3(-0.5f, -0.5625f, 0);
        
    }

    /// <summary>
    /// Summed in Start from the three equipments.
    /// </summary>
    private int totalPop = 0;
}
