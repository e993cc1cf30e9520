/*
 * Hands out stage blocks one at a time. It pulls a batch of prefabs from the block base for the
 * speed and difficulty that the stage parameter gives at a distance, then serves that batch in
 * order before fetching the next one. In mine mode each block is the next prefab; in other modes
 * it is the battle manager's zone entry. Clamp mode passes a clamp flag to every fetch after the
 * first.
 */
using UnityEngine;
using System;

public class StageBlock
{
    public GameObject gameObject;
    public float length;
    public float speed;
    public bool battleZone;
}

[Serializable]
public class StageBlockDifficultyGroup
{
    public float difficulty;
    public GameObject[] stages;
}

[Serializable]
public class StageBlockSpeedGroup
{
    public float speed;
    public StageBlockDifficultyGroup[] stageBlockDifficultyGroup;
}

public class RM_StageChooser : MonoBehaviour {

    public RM_StageBlockBase stageBlockBase;

    public RM_StageParameter stageParameter;

    GameObject[] currentStagePrefabs = null;

    int nextStagePrefabIndex = 0;

    float currentStagePrefabsSpeed = 0;

    private RM_GlobalData.GameModeEnum GameMode;

    private bool clampMode = false;

    private int stageGetCount = 0;

    void Start()
    {
        GameMode = RM_GameManager.instance.GameMode;
    }

    public StageBlock GetStageBlock(float x) {
        StageBlock stageBlock = new StageBlock();
        if (currentStagePrefabs != null && nextStagePrefabIndex < currentStagePrefabs.Length) {
            // In other modes the index is not advanced, so once a non-empty batch is loaded this
            // branch keeps returning the zone entry without fetching again.
            stageBlock.gameObject = GameMode == RM_GlobalData.GameModeEnum.mine ? currentStagePrefabs[nextStagePrefabIndex++] : RM_NameplateBattleManager.instance.battleZoneEntry;
            stageBlock.speed = currentStagePrefabsSpeed;
            stageBlock.length = RM_StageLoader.GetStageLength(stageBlock.gameObject);
        } else {
            StageParam param = stageParameter.getParameter(x);
            currentStagePrefabsSpeed = param.realSpeed;
            // SetClampMode resets the counter, so the first fetch after it is unclamped.
            bool clamp = stageGetCount > 0 && clampMode ? true : false;
            stageGetCount++;
            currentStagePrefabs = stageBlockBase.GetPrefabs(param.speed, param.difficulty, clamp);
            nextStagePrefabIndex = 0;

            // An empty batch yields a block with a null object and zero length and speed. The next
            // call fetches again because index 0 is not below length 0.
            if (currentStagePrefabs.Length > 0) {
                stageBlock.gameObject = GameMode == RM_GlobalData.GameModeEnum.mine ? currentStagePrefabs[nextStagePrefabIndex++] : RM_NameplateBattleManager.instance.battleZoneEntry;
                stageBlock.speed = currentStagePrefabsSpeed;
                stageBlock.length = RM_StageLoader.GetStageLength(stageBlock.gameObject);
            }
        }
        return stageBlock;
    }

    /// <summary>
    /// Sums the Ruler lengths of the whole batch, including blocks already served. It reads
    /// currentStagePrefabs, so it needs a prior fetch.
    /// </summary>
    public float CurrentStageBlocksLength {
        get {
            float length = 0f;
            foreach (GameObject go in currentStagePrefabs)
                length += RM_StageLoader.GetStageLength(go);
            return length;
        }
    }

    public void SetClampMode(bool clamp) {
        clampMode = clamp;
        stageGetCount = 0;
    }
}
