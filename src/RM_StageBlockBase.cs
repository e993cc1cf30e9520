using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out one random prefab set for an exact speed and difficulty, or a one-element block
/// holding stageBlockEmptySpace.
/// </summary>
public class RM_StageBlockBase : MonoBehaviour 
{	
	public bool differentStage = true;
	
	[HideInInspector]
	public bool IsInited = false;
	
	public GameObject stageBlockEmptySpace = null;
	public StageBlockSpeedGroup[] stageBlockSpeedGroup = null;
	
	public bool isDebug = false;
	
	private GameObject[] previousPrefabs = null;
	private List<GameObject[]> bestPrefabsChoose = null;
	private List<StageBlockDifficultyGroup> difficultyGroupChoose = null;
	
	public GameObject[] GetPrefabs(float speed, float difficulty, bool useEmptyStage=false) 
	{
		// Before Awake the lists are null and IsInited is false, so every call gets the empty
		// block.
		if ( !useEmptyStage && IsInited )
		{
			StageBlockSpeedGroup speedGroup = getSpeedGroup(speed, stageBlockSpeedGroup);
			if ( speedGroup != null )
			{
				StageBlockDifficultyGroup[] difficultyGroup = getDifficultyGroup(difficulty, speedGroup.stageBlockDifficultyGroup);
				for( int i = 0; i < difficultyGroup.Length; ++i )
				{
					// Arrays are compared by reference, so this skips the set returned last; if it
					// was the only match, the empty block comes back instead.
					if ( differentStage && difficultyGroup[i].stages == previousPrefabs )
					continue; 
					
					bestPrefabsChoose.Add(difficultyGroup[i].stages);
				}
				
				if ( bestPrefabsChoose.Count > 0 )
				{
					int index = Random.Range(0, bestPrefabsChoose.Count);
					previousPrefabs = bestPrefabsChoose[index];
					// The list is reused across calls and must be empty before the next call fills
					// it.
					bestPrefabsChoose.Clear();
					return previousPrefabs;
				}
			}
		}
		// previousPrefabs is left as it was, so the last real set stays excluded next time.
		return new GameObject[] 
		{
			stageBlockEmptySpace
		};
	}
	
	private StageBlockSpeedGroup getSpeedGroup(float speed, StageBlockSpeedGroup[] group)
	{
		for( int i = 0; i < group.Length; ++i )
		{
			// Exact float match; a speed between configured values finds no group.
			if ( group[i].speed == speed )
			{
				return group[i];	
			}
		}
		return null;
	}
	
	private StageBlockDifficultyGroup[] getDifficultyGroup(float difficulty, StageBlockDifficultyGroup[] group)
	{
		difficultyGroupChoose.Clear();
		for( int i = 0; i < group.Length; ++i )
		{
			if ( group[i].difficulty == difficulty )
			{
				difficultyGroupChoose.Add(group[i]);	
			}
		}
		
		// Copied because the shared list is cleared on the next call.
		return difficultyGroupChoose.ToArray();
	}
	
	void Awake()
	{
		// With isDebug, the groups set in the Inspector are used instead of the bundle.
		if ( !isDebug )
			getStageBlockSpeedGroup();
		
		sortBySpeed(stageBlockSpeedGroup);
		bestPrefabsChoose = new List<GameObject[]>();
		difficultyGroupChoose = new List<StageBlockDifficultyGroup>();
		
		IsInited = true;
	}
	
	private void sortBySpeed(StageBlockSpeedGroup[] group)
	{
		System.Array.Sort( group, delegate(StageBlockSpeedGroup a, StageBlockSpeedGroup b) 
		{ 
        	return a.speed < b.speed ? -1 : 1; 
    	});
		
		for( int i = 0; i < group.Length; ++i )
		{
			sortByDifficulty(group[i].stageBlockDifficultyGroup);
		}
	}
	
	private void sortByDifficulty(StageBlockDifficultyGroup[] group)
	{
		System.Array.Sort( group, delegate(StageBlockDifficultyGroup a, StageBlockDifficultyGroup b) 
		{ 
        	return a.difficulty < b.difficulty ? -1 : 1; 
    	});
	}
	
	private void getStageBlockSpeedGroup()
	{
		StageBlockSpeedGroupName[] stageBlockSpeedGroupName = gameObject.GetComponent<RM_StageParameter>().getStageBlockSpeedGroupName();
		stageBlockSpeedGroup = new StageBlockSpeedGroup[stageBlockSpeedGroupName.Length];
		
		BundleAsset bd = (BundleAsset)ResourceManager.FindAsset("stage_block", eContentType.AssetBundles);
		
		// Loading goes on after this error, and the stage arrays keep null entries.
		if ( bd == null || (bd != null && bd.Content == null) )
		{
			Debug.LogError("stage_block not load.....a.dev..........");
		}
		
		for( int i = 0; i < stageBlockSpeedGroupName.Length; ++i )
		{
			stageBlockSpeedGroup[i] = new StageBlockSpeedGroup();
			stageBlockSpeedGroup[i].speed = stageBlockSpeedGroupName[i].speed;
			stageBlockSpeedGroup[i].stageBlockDifficultyGroup = new StageBlockDifficultyGroup[stageBlockSpeedGroupName[i].stageBlockDifficultyGroup.Length];
			
			for( int j = 0; j < stageBlockSpeedGroupName[i].stageBlockDifficultyGroup.Length; ++j)
			{
				stageBlockSpeedGroup[i].stageBlockDifficultyGroup[j] = new StageBlockDifficultyGroup();
				stageBlockSpeedGroup[i].stageBlockDifficultyGroup[j].difficulty = stageBlockSpeedGroupName[i].stageBlockDifficultyGroup[j].difficulty;
				stageBlockSpeedGroup[i].stageBlockDifficultyGroup[j].stages = new GameObject[stageBlockSpeedGroupName[i].stageBlockDifficultyGroup[j].stages.Length];
				
				for( int k = 0; k < stageBlockSpeedGroupName[i].stageBlockDifficultyGroup[j].stages.Length; ++k )
				{
					if ( bd != null && bd.Content )
					{
						stageBlockSpeedGroup[i].stageBlockDifficultyGroup[j].stages[k] = (GameObject)bd.Content.Load(stageBlockSpeedGroupName[i].stageBlockDifficultyGroup[j].stages[k], typeof(GameObject));
						
						if ( stageBlockSpeedGroup[i].stageBlockDifficultyGroup[j].stages[k] == null )
						{
							Debug.LogError(stageBlockSpeedGroupName[i].stageBlockDifficultyGroup[j].stages[k] + "not load.....a.dev..........");
						}
					}
				}
			}
		}
	}
}
