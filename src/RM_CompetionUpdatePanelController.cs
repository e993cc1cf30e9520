/*
 * Runs the ranking-update panel. When enabled it binds the share and yes buttons and, outside
 * MainScene, indexes this object's RM_CompetionUpdateItem components by name so
 * setItemInfomationWithName can fill one. It also starts a firework coroutine.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;

public class RM_CompetionUpdatePanelController : MonoBehaviour {
	public GameObject shareButton;
	public GameObject yesButton;
	public Hashtable itemPools;
	public GameObject firework;
	public CompetionAward competion;
	
	void OnEnable () {
		UIEventListener.Get(shareButton).onClick = this.share;
		UIEventListener.Get(yesButton).onClick = this.yes;
		// itemPools is built only outside MainScene. Inside MainScene it stays unset, so
		// setItemInfomationWithName must not be used there.
		if (!Application.loadedLevelName.Equals("MainScene")) {
			itemPools = new Hashtable();
			RM_CompetionUpdateItem[] comps = gameObject.GetComponents<RM_CompetionUpdateItem>();
			foreach (RM_CompetionUpdateItem item in comps) {
				itemPools.Add(item.name,item);
			}
		}
		StartCoroutine("showFireWork");
	}
	
	public void setItemInfomationWithName(string name, byte rank, RM_GlobalData.CompetionList info) {
		((RM_CompetionUpdateItem)itemPools[name]).setInfomation(rank,info);
	}
	
	public void share(GameObject obj) {}
	
	/// <summary>
	/// In MainScene it ends the attached CompetionAward, if one is set. Elsewhere it loads
	/// MainScene.
	/// </summary>
	public void yes(GameObject obj) {
		if (Application.loadedLevelName.Equals("MainScene")) {
			if (competion != null) competion.End();
		} else Application.LoadLevel("MainScene");
	}
	
	IEnumerator showFireWork()
	{
		// Each of the 30 rounds fires two bursts 0.1 seconds apart and then waits 1.9 seconds.
		// That makes 2 seconds per round, 60 seconds and 60 fireworks in total. Each enable starts
		// another run.
		for (int i = 0; i < 30; i++) {
			createFire();
			yield return new WaitForSeconds(0.1f);
			createFire();
			yield return new WaitForSeconds(1.9f);
		}
	}
	
	void createFire()
	{
		GameObject fire = Instantiate(firework) as GameObject; 
		fire.transform.parent = transform;
		// The integer Random.Range excludes its upper bound, so x and y fall in -300 to 299. Each
		// burst is parented to the panel and destroyed after one second.
		fire.transform.localPosition = new Vector3(Random.Range(-300, 300),Random.Range(-300, 300), 0f);
		Destroy(fire, 1f);
	}
	
}
