using UnityEngine;

/// <summary>
/// Holds the references for the pet list's detail panel; the grid is looked up by tag rather than
/// assigned.
/// </summary>
public class PetlistDate : MonoBehaviour {

	public GameObject Obj;
	public GameObject upgrade;
	public GameObject PetNameLevel;
	public GameObject Introduction;		//介绍
	public GameObject StarGrid;			//星星
	public GameObject name;				//名字
	public GameObject Charator;			//属性
	public GameObject egg;				//培养
	public GameObject population;		//人气
	public GameObject level;			//等级
	public GameObject add;				//放装备
	public GameObject button;			//按钮


	// Use this for initialization
	void Start () {
		// Found once by the "Petgrid" tag, so Update depends on that tagged object existing before
		// this Start runs.
		Obj = GameObject.FindGameObjectWithTag("Petgrid");
	}
	
	// Update is called once per frame
	void Update () {

		for(int j = 0; j < Obj.transform.childCount; j++)
		{
			GameObject temp = Obj.transform.GetChild(j).gameObject;
			Debug.Log(Obj.transform.childCount);
			if (temp != null)
			{
				Obj.SetActive(true);
			}
			else
			{
				Obj.SetActive(false);
			}
		}
		Obj.SetActive(Obj.transform.childCount > 0);
	}

	public void showItemInfo(int n)
	{
		searchId(n);
	}

	void searchId(int i)
	{
		
	}


}
