/*
 * Supplies stage settings by run distance and loads tables of stage-block names. getParameter
 * returns the speed, difficulty and realSpeed in force at a distance. The base class always
 * returns 6, 1 and 6, while the normal and fever subclasses look them up in their config
 * difficulty tables. getStageBlockSpeedGroupName parses a JSON resource into speed groups of
 * difficulty groups of block names. It picks the normal or fever file, or its tutorial variant, by
 * tutorialState.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Name-only counterparts of the prefab groups used by the stage chooser; stages holds block names.
/// </summary>
[Serializable]
public class StageBlockDifficultyGroupName
{
    public float difficulty;
    public string[] stages;
}

[Serializable]
public class StageBlockSpeedGroupName
{
    public float speed;
    public StageBlockDifficultyGroupName[] stageBlockDifficultyGroup;
}

public class RM_StageParameter : MonoBehaviour {

	/// <summary>
	/// Filled only by the subclass loaders. The base getter returns it as is, which is null until a
	/// load has run.
	/// </summary>
	protected StageBlockSpeedGroupName[] stageBlockSpeedGroupName ;

    string[] StageBlockGroupName = new string[] { "StageSceneNormal", "StageSceneFever" };
    string[] ToturialStageBlockGroupName = new string[] { "Tutorial_StageSceneNormal", "Tutorial_StageSceneFever" };

    public virtual StageParam getParameter(float distance) {
        // Fixed defaults used when no subclass overrides this, whatever the distance.
        StageParam param = new StageParam() {
            speed = 6f, difficulty = 1f, realSpeed = 6f
        };
        return param;
    }

    /// <summary>
    /// type true picks the regular name and false the tutorial one. Index 0 is the normal scene and
    /// 1 the fever scene; any other index throws IndexOutOfRangeException.
    /// </summary>
    protected string getStageBlockGroupName(bool type, byte index) {

        if (type)
        {
            return StageBlockGroupName[index];
        }
        else {
            return ToturialStageBlockGroupName[index];
        }
    }

    public virtual StageBlockSpeedGroupName[] getStageBlockSpeedGroupName() {
        return stageBlockSpeedGroupName;
    }
}

public class RM_StageParameterNormal:RM_StageParameter
{
	public override StageParam getParameter(float distance) {

        StageParam param = new StageParam();

        // Assumes stageDifficultys is sorted by ascending startPos. The last entry with startPos
        // at or below distance wins, and the loop stops at the first entry beyond it. With starts
        // 0, 500 and 1000 and a distance of 700, the 500 entry is used. Below the first start,
        // param keeps the values that new StageParam() gives.
        for (int j = 0; j < RM_Config.stageDifficultys.Length; j++) {
		    RM_Config.StageDifficulty stageDifficulty = RM_Config.stageDifficultys[j];
		    if (distance >= stageDifficulty.startPos) {
			    param.speed = (float)stageDifficulty.speed;
			    param.difficulty = stageDifficulty.difficulty;
			    param.realSpeed = (float)stageDifficulty.realSpeed;
		    } else {
			    break;
		    }
        } 
		return param;   
    }
    
	public override StageBlockSpeedGroupName[] getStageBlockSpeedGroupName() {

        string JsonAssetName;
        // Above tutorial state 1 the regular table is used; at 1 or below, the tutorial one.
        if (RM_GlobalData.tutorialState > 1) {
            JsonAssetName = getStageBlockGroupName(true,0);
        } else {
            JsonAssetName = getStageBlockGroupName(false,0);
        }

        // The resource path is Config/ plus the chosen name, for example Config/StageSceneNormal.
        TextAsset binAsset = Resources.Load("Config/" + JsonAssetName) as TextAsset;
        JsonData jsonObject = JsonMapper.ToObject(binAsset.text);
        // Expected shape: speedgroup is an array of objects with speed and stageblockgroup. Each
        // stageblockgroup entry has a difficulty and a stageblock array of name strings.
        JsonData speedData = jsonObject["speedgroup"];
        // Each call parses the file again and replaces the cached array.
        stageBlockSpeedGroupName = new StageBlockSpeedGroupName[speedData.Count];
        for (int index = 0; index < speedData.Count; index++)
        {
            stageBlockSpeedGroupName[index] = new StageBlockSpeedGroupName();
            // speed and difficulty are read as JSON ints and stored as floats.
            stageBlockSpeedGroupName[index].speed = (int)speedData[index]["speed"];
            JsonData stageBlockGroupData = speedData[index]["stageblockgroup"];
            stageBlockSpeedGroupName[index].stageBlockDifficultyGroup = new StageBlockDifficultyGroupName[stageBlockGroupData.Count];
            for (int indexIn = 0; indexIn < stageBlockGroupData.Count; indexIn++)
            {
                stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn] = new StageBlockDifficultyGroupName();
                stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn].difficulty = (int)stageBlockGroupData[indexIn]["difficulty"];
                JsonData stageBlockArray = stageBlockGroupData[indexIn]["stageblock"];
                stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn].stages = new string[stageBlockGroupData[indexIn]["stageblock"].Count];
                for (int j = 0; j < stageBlockGroupData[indexIn]["stageblock"].Count; j++) {
                    stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn].stages[j] = (string)stageBlockGroupData[indexIn]["stageblock"][j];
                }
            }
        }

         return stageBlockSpeedGroupName;
    
	}        
}

public class RM_StageParameterFever:RM_StageParameter
{
	public override StageParam getParameter(float distance) {

        StageParam param = new StageParam();

        // Same lookup as the normal table, but over feverStageDifficultys.
        for (int j = 0; j < RM_Config.feverStageDifficultys.Length; j++)
        {
            RM_Config.FeverStageDifficulty stageDifficulty = RM_Config.feverStageDifficultys[j];
            if (distance >= stageDifficulty.startPos)
            {
                param.speed = (float)stageDifficulty.speed;
                param.difficulty = stageDifficulty.difficulty;
                param.realSpeed = (float)stageDifficulty.realSpeed;
            }
            else
            {
                break;
            }
        } 

        return param;
    }

	public override StageBlockSpeedGroupName[] getStageBlockSpeedGroupName() {

        string JsonAssetName;
        // Index 1 selects the fever file, StageSceneFever or its tutorial variant. The parse below
        // matches the normal loader.
        if (RM_GlobalData.tutorialState > 1) {
            JsonAssetName = getStageBlockGroupName(true, 1);
        } else {
            JsonAssetName = getStageBlockGroupName(false, 1);
        }

        TextAsset binAsset = Resources.Load("Config/" + JsonAssetName) as TextAsset;
        JsonData jsonObject = JsonMapper.ToObject(binAsset.text);
        JsonData speedData = jsonObject["speedgroup"];
        stageBlockSpeedGroupName = new StageBlockSpeedGroupName[speedData.Count];
        for (int index = 0; index < speedData.Count; index++)
        {
            stageBlockSpeedGroupName[index] = new StageBlockSpeedGroupName();
            stageBlockSpeedGroupName[index].speed = (int)speedData[index]["speed"];
            JsonData stageBlockGroupData = speedData[index]["stageblockgroup"];
            stageBlockSpeedGroupName[index].stageBlockDifficultyGroup = new StageBlockDifficultyGroupName[stageBlockGroupData.Count];
            for (int indexIn = 0; indexIn < stageBlockGroupData.Count; indexIn++)
            {
                stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn] = new StageBlockDifficultyGroupName();
                stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn].difficulty = (int)stageBlockGroupData[indexIn]["difficulty"];
                JsonData stageBlockArray = stageBlockGroupData[indexIn]["stageblock"];
                stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn].stages = new string[stageBlockGroupData[indexIn]["stageblock"].Count];
                for (int j = 0; j < stageBlockGroupData[indexIn]["stageblock"].Count; j++) {
                    stageBlockSpeedGroupName[index].stageBlockDifficultyGroup[indexIn].stages[j] = (string)stageBlockGroupData[indexIn]["stageblock"][j];
                }
            }
        }
        return stageBlockSpeedGroupName;
    }

}
