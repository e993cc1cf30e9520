/*
 * Opens a pet-get panel: each click instantiates the petget prefab under UIroot and keeps the
 * newest copy in _petget.
 */
using UnityEngine;




public class Geteggpet : MonoBehaviour
{
    public GameObject petget;
    public GameObject _petget;
    private Transform UIroot;

    // Use this for initialization
    void Start()
    {
        UIroot = GameObject.FindGameObjectWithTag("UIroot").transform;
    }
    GameObject initGO(GameObject prefab, Transform parents)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = parents.transform;
        // The copy takes UIroot's local position and rotation, not zero, with unit scale.
        go.transform.localPosition = parents.localPosition;
        go.transform.localRotation = parents.localRotation;
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }

    // Update is called once per frame
    void Update()
    {


    }
    void OnClick()
    {
        // Nothing stops repeated clicks from stacking several panels.
        _petget = initGO(petget, UIroot);
    }
}
