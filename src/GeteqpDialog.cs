/*
 * Shows an equipment dialog for a pet's equipment once the pet is at its maximum level. getID
 * caches the pet's config, its owned record and the equipment config, and takes the level cap for
 * the pet's quality. OnClick instantiates the dialog only after getID has run and only when the
 * level equals that cap.
 */
using UnityEngine;




public class GeteqpDialog : MonoBehaviour
{
    private Transform UIroot;
    public GameObject EQPDialog;
    private GameObject _eqpdialog;
    private byte MaxLV;
    private RM_GlobalData.Pet pet;
    private RM_Config.Pet configpet;

    private RM_Config.Equipment eqp;

    void Start()
    {
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;

    }
    GameObject initGO(GameObject prefab, Transform parents)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = parents.transform;
        go.transform.localPosition = parents.localPosition;
        go.transform.localRotation = parents.localRotation;
        // This dialog is spawned at scale 370 rather than 1.
        go.transform.localScale = new Vector3(370, 370, 370);
        return go;
    }
    public void getID(byte petid, byte eqpid)
    {
        configpet = RM_PetProperty.GetConfigPet(petid);
        // The mypet lookup by id throws if the player does not own that pet.
        pet = RM_GlobalData.mypet[petid];
        eqp = RM_EqpProperty.GetConfigEqp(eqpid);
        // Caps come from the first maxPetLevels row; a quality outside 1 to 4 leaves MaxLV at its
        // last value, 0 at first.
        switch (configpet.quality)
        {
            case 1:
                MaxLV = RM_Config.maxPetLevels[0].maxLevel1;
                break;
            case 2:
                MaxLV = RM_Config.maxPetLevels[0].maxLevel2;
                break;
            case 3:
                MaxLV = RM_Config.maxPetLevels[0].maxLevel3;
                break;
            case 4:
                MaxLV = RM_Config.maxPetLevels[0].maxLevel4;
                break;
        }
    }

    void OnClick()
    {
        if (pet != null)
        {
            // Only an exact match opens the dialog, so a pet below the cap gets nothing on click.
            if (pet.petLevel == MaxLV)
            {
                _eqpdialog = initGO(EQPDialog, UIroot);
                _eqpdialog.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = "Eqp" + eqp.id;
                _eqpdialog.transform.GetChild(2).GetComponent<UILabel>().text = eqp.name;
            }
        }
    }

    void Update()
    {


    }
}
