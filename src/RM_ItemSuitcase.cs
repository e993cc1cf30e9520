/*
 * Opening a suitcase rolls a random weight against the configured loot table and launches the
 * chosen prefab from the suitcase's position through a pooled ItemLauncher.
 */
using UnityEngine;

public class RM_ItemSuitcase : RM_Item {

	public override bool OnCollect(RM_CollectMeta collectMeta)
	{
		if(!base.OnCollect(collectMeta))
			return false;
		
		// The last entry's weight is the upper bound, and the integer Random.Range excludes its
		// maximum, so rolls run from 1 to that weight minus 1.
		int iMaxWeight = RM_Config.suitcaseLoots[RM_Config.suitcaseLoots.Length - 1].weight;
		int iRanWeight = UnityEngine.Random.Range(1, iMaxWeight);
		
		string itemName = getBonusItem(iRanWeight);
		
		if(!string.IsNullOrEmpty(itemName))
		{
			var itemLauch = RM_PoolManager.GetObject("ItemLauncher");
			itemLauch.SetActive(true);
			itemLauch.transform.position = transform.position;
			itemLauch.GetComponent<RM_Launcher>().Launch(itemName, false);
		}
		RM_SoundManager.PlaySound("ClipGetItem", false);
		return true;
	}
	
	/// <summary>
	/// Returns the first loot whose weight exceeds the roll, so the weights act as ascending
	/// thresholds. If none is larger, it falls back to the last entry.
	/// </summary>
	static string getBonusItem(int weight)
	{
		foreach(var loot in RM_Config.suitcaseLoots)
		{
			if(loot.weight > weight)
				return loot.prefabName;
		}
		int rmLen = RM_Config.suitcaseLoots.Length-1;
		return RM_Config.suitcaseLoots[rmLen].prefabName;
	}
}
