/*
 * Lists the player's owned pets in a scroll grid and shows the current pet's popularity. OnEnable
 * builds one grid item per pet in descending petId order, turns on scrolling for more than three
 * items, then refreshPop sets the label. OnDisable destroys the items and runs the callback.
 * OnDestroy runs the role callback and may refresh the role's pet sprite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class Getpetrequirst : MonoBehaviour
{
    public GameObject grid;
    public GameObject item;
    public UILabel pop;
    public int popularity = 0;

    private UIScrollView sv;
    private GameObject UIroot;
    private byte petid=0;
    private GameObject mainscene_role;
    private DestroyCallback callback;
    private DestroyCallback roleCallback;

    void Awake()
    {
        sv = transform.FindChild("PetWindow").GetComponent<UIScrollView>();
    }
    // Use this for initialization
    void Start()
    {


        UIroot = GameObject.FindGameObjectWithTag("UIroot").gameObject;
        // With fewer than four items in child 0 of child 2 the list does not scroll.
        if (transform.GetChild(2).GetChild(0).childCount < 4) sv.enabled = false;
    }
    public void Getpetid(byte id)
    {
        petid = id;
    }

    public delegate void DestroyCallback();

    /// <summary>
    /// mainscene调用 roll的 方法
    /// </summary>
    /// <param name="callback"></param>
    public void setDestroyCallback(DestroyCallback callback)
    {
        this.callback = callback;
    }
    /// <summary>
    /// mainscenebackgrund 调用  这个脚本的  方法
    /// </summary>
    /// <param name="callback"></param>
    public void setDestroyRoleCallback(DestroyCallback callback)
    {
        this.roleCallback = callback;
    }


    void OnDestroy()
    {
        if (roleCallback != null)
        {
            roleCallback();
        }
        // The sprite is refreshed only while the back stack has entries and a pet id was set
        // through Getpetid.
        if (BackButtonScript.Actions.Count > 0&&petid!=0)
        {
            RMRoleController.setPetSprite(petid);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the indices stay
            // valid during this loop.
            grid.transform.GetChild(i).GetChild(5).gameObject.SetActive(false);
           
            Destroy(grid.transform.GetChild(i).gameObject);

        }

        if (callback != null)
        {
            callback();
        }
    }

    void OnEnable()
    {
        SortedDictionary<byte, RM_GlobalData.Pet> DIC = new SortedDictionary<byte, RM_GlobalData.Pet>();
        // This running total is reset to 0 by refreshPop at the end of OnEnable, so the label
        // shows only the current pet's value.
        foreach (RM_GlobalData.Pet configpet in RM_GlobalData.mypet.Values)
        {
            popularity += RM_PetProperty.GetConfigPet(configpet.petId).pop;
            // The sorted dictionary orders pets by petId, and Add throws on a repeated petId.
            DIC.Add(configpet.petId, configpet);
        }
        List<RM_GlobalData.Pet> mylist = new List<RM_GlobalData.Pet>(DIC.Values);
        // Reversing gives descending petId order, so the highest id is created first.
        mylist.Reverse();
        foreach (RM_GlobalData.Pet mypet in mylist)
        {
            AddMethod.createItem(item, grid, mypet.petId, mypet.ownerId, false);
        }
        if (transform.GetChild(2).GetChild(0).childCount > 3)
            sv.enabled = true;
        refreshPop();
    }
    public void refreshPop()
    {
        popularity = 0;
        // A current pet id of 0 leaves popularity at 0; otherwise it comes from that pet's level
        // and quality.
        if (RM_Common.PetProperty.id != 0)
        {
            popularity = RM_PetProperty.getPetPop(RM_GlobalData.mypet[RM_Common.PetProperty.id].petLevel, RM_PetProperty.GetConfigPet(RM_Common.PetProperty.id).quality);


        }
        pop.text = "" + popularity;
    }
}
