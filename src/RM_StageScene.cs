/*
 * Streams a side-scrolling level as a queue of StageBlocks laid end to end along x. Every 0.1 s,
 * while neither this scene nor the game manager is paused, mainloop appends blocks until
 * preloadLength lies ahead of position. It also destroys the oldest block once it is a screen
 * width behind. Blocks come from the nameplate battle manager when it supplies one, otherwise from
 * RM_StageChooser; RM_StageLoader loads them, they are placed at totalStageLength, and the theme,
 * gap, potion and suitcase controllers decorate them. Load resets everything to a start x, and
 * sceneCount lets PauseScene discard loads still in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RM_StageScene : MonoBehaviour
{
    private RM_ThemeManager themeManager;
    private RM_StageChooser stageChooser;
    private RM_StageLoader stageLoader;
    private RM_StaminaPotionController staminaPotionController;
    private RM_SuitcaseController suitcaseController;
    private RM_StageGapController stageGapController;
    
    /// <summary>
    /// Stage length that must exist ahead of position before mainloop stops adding blocks; it is
    /// also the threshold for IsReady.
    /// </summary>
    [HideInInspector]
    public float preloadLength;

    private float screenWidthInPoints;

    private Transform stageRoot;

    /// <summary>
    /// Loaded blocks in x order, oldest at the head; mainloop removes from the head and
    /// addStageBlock appends to the tail.
    /// </summary>
    private Queue<StageBlock> currentStageBlocks;
    /// <summary>
    /// X where the next block will start, i.e. the end of the last queued block.
    /// </summary>
    private float totalStageLength;

    public int Id { get { return themeManager.Id; } }

    private Vector3 _currentPosition;
    /// <summary>
    /// Setting the position also updates the stamina potion controller, except while the battle
    /// manager reports the battle zone.
    /// </summary>
    public Vector3 position {
        get { return _currentPosition; }
        set { 
            _currentPosition = value;
            if (staminaPotionController != null) 
            {
                if (nameplateBattleManager == null || !nameplateBattleManager.IsInBattleZone) 
                {
                    staminaPotionController.UpdatePosition(_currentPosition);
                }
            }
        }
    }

    void Awake()
    {
        themeManager = GetComponent<RM_ThemeManager>();

        // The chooser and loader are added at runtime and wired to the block base and parameters
        // found on this object.
        stageChooser = gameObject.AddComponent<RM_StageChooser>();
        stageChooser.stageBlockBase = GetComponent<RM_StageBlockBase>();
        stageChooser.stageParameter = GetComponent<RM_StageParameter>();
        stageLoader = gameObject.AddComponent<RM_StageLoader>();

        staminaPotionController = GetComponent<RM_StaminaPotionController>();
        suitcaseController = GetComponent<RM_SuitcaseController>();
        stageGapController = GetComponent<RM_StageGapController>();
        if (stageGapController != null)
        {
            stageGapController.stageScene = this;
        }

        currentStageBlocks = new Queue<StageBlock>();
    }

    // Use this for initialization
    void Start()
    {
        screenWidthInPoints = RM_GameManager.instance.ScreenWidthInPoints;

        var root = new GameObject("SceneRoot");
        root.transform.parent = transform;
        stageRoot = root.transform;

        // Starts paused; mainloop does nothing until SetActive clears IsPause.
        IsPause = true;
        StartCoroutine(mainloop());
    }

    IEnumerator mainloop()
    {
        while (true)
        {
            if (!IsPause && !RM_GameManager.instance.IsPause)
            {
                if (StageLeftLength < preloadLength)
                {
                    yield return StartCoroutine(addStageBlock(stageRoot));
                }
                
                if (currentStageBlocks.Count > 0) {
                    StageBlock sb = currentStageBlocks.Peek();
                    Transform sbTr = sb.gameObject.transform;
                    // Example: position.x 100 and screen width 20 drop a block starting at 50 with
                    // length 25, since 80 > 75.
                    if (position.x - screenWidthInPoints > sbTr.position.x + sb.length)
                    {
                        Destroy(sb.gameObject);
                        currentStageBlocks.Dequeue(); // discard
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Generation counter that PauseScene increments to cancel loads in progress.
    /// </summary>
    uint sceneCount { get; set; }

    IEnumerator addStageBlock(bool async = true)
    {
        var startX = totalStageLength;
        
        StageBlock sb = null;
        bool isInBattleZone = true;

        // try to get zone stage block
        if (nameplateBattleManager != null) 
        {
            sb = nameplateBattleManager.GetStageBlock();
            if (sb != null) 
            {
                // Battle-zone blocks take the speed of the previously added block.
                sb.speed = previousStageBlockSpeed;
            }
        }

        // get normal stage block
        if (sb == null) 
        {
            sb = stageChooser.GetStageBlock(startX);
            isInBattleZone = false;
        }

        // A block with length 0 is neither loaded nor queued.
        if (sb.length > 0f)
        {
            // If PauseScene runs during an async load, the counts differ afterwards and the loaded
            // object is destroyed instead of placed into the reset scene.
            var sceneCount_saved = sceneCount; // to check cancel

            GameObject loadedObject;
            if (async)
            {
                yield return stageLoader.AsyncLoad(sb.gameObject, stageRoot, out loadedObject);
            }
            else
            {
                stageLoader.Load(sb.gameObject, stageRoot, out loadedObject);
            }

            // check cancel
            if (sceneCount_saved == sceneCount)
            {
                sb.gameObject = loadedObject;
                sb.gameObject.SetActive(true);

                var node = sb.gameObject.transform;
                node.position = new Vector3(startX, 0f, 0f);

                themeManager.Apply(node);
                
                // [NOTE]
                // This process is uncomfortable for zone
                if (!isInBattleZone) 
                {
                    if (stageGapController != null)
                    {
                        stageGapController.Setup(node);
                    }
                    if (staminaPotionController != null)
                    {
                        staminaPotionController.Generate(node);
                    }
                    if (suitcaseController != null && RM_GameManager.instance.GameMode == GameMode.Normal) // NOTE: ゾンビモードではスーツケースは出さない
                    {
                        suitcaseController.Generate(node);
                    }
                }

                // Moving the stream end by the block length makes the next block start where this
                // one ends.
                totalStageLength += sb.length;

                currentStageBlocks.Enqueue(sb);

                previousStageBlockSpeed = sb.speed;

                // zone
                if (nameplateBattleManager != null) {
                    // The battle manager is told how much stage length was just added.
                    nameplateBattleManager.Advance(sb.length);
                }
            } 
            else
            {
                Destroy(loadedObject);
            }
        }
        yield return null;
    }

    public float CurrentStageBlocksLength
    {
        get
        {
            return stageChooser.CurrentStageBlocksLength;
        }
    }

    /// <summary>
    /// NOTE: Non blocking
    /// </summary>
    public void Load(float startX, bool clampMode = false)
    {
        // Clears the current blocks, resets position and stream end to startX, then adds two
        // blocks. With async false neither coroutine yields before its block is queued, so both
        // are in place when Load returns, though IsPause stays set until SetActive.
        stageChooser.SetClampMode(clampMode);
        PauseScene();
        PrepareScene(startX);
        StartCoroutine(addStageBlock(false));
        StartCoroutine(addStageBlock(false));
    }

    public bool IsPause { get; private set; }

    private bool _isReady = false;
    public bool IsReady
    {
        get
        {
            // Latches: once StageLeftLength reaches preloadLength it stays true until PauseScene
            // clears it.
            if (!_isReady && StageLeftLength >= preloadLength)
            {
                _isReady = true;
            }

            return _isReady;
        }
        private set
        {
            _isReady = value;
        }
    }

    public float StageLeftLength
    {
        get
        {
            // Stage already loaded ahead of position; e.g. totalStageLength 300 with position.x
            // 240 leaves 60.
            return totalStageLength - position.x;
        }
    }

    public void SetActive(bool active)
    {
        stageRoot.gameObject.SetActive(active);
        // Clears IsPause whichever value is passed, so mainloop resumes streaming.
        IsPause = false;
    }

    public void PauseScene()
    {
        // Bumping sceneCount cancels loads in flight; all queued blocks are destroyed and IsReady
        // drops until preloading is met again.
        sceneCount++;
        IsPause = true;
        IsReady = false;
        stageRoot.gameObject.SetActive(false);
        while (currentStageBlocks.Count > 0)
        {
            var sb = currentStageBlocks.Dequeue();
            Destroy(sb.gameObject);
        }
    }

    public void PrepareScene(float startX)
    {
        // Applies a theme change to the root and puts both position and the stream end at startX,
        // so the next block starts there.
        themeManager.Change(stageRoot, -1);
        position = new Vector3(startX, 0f, 0f);
        totalStageLength = startX;
    }

    public void Relocation(float startX)
    {
        // Shifts every block, the position and the stream end by startX, keeping their spacing;
        // e.g. startX -1000 moves a block at 1200 to 200.
        foreach (StageBlock sb in currentStageBlocks)
        {
            var pos = sb.gameObject.transform.position;
            pos.x += startX;
            sb.gameObject.transform.position = pos;
        }
        position = new Vector3(position.x + startX, 0f, 0f);
        totalStageLength += startX;
    }

    private GameObject previousStage;
    /// <summary>
    /// Returns true on the first call after the block under position changes, including changes to
    /// or from null.
    /// </summary>
    public bool IsStageChanged(Vector3 position)
    {
        var stage = GetCurrentStage(position);
        if (previousStage != stage)
        {
            previousStage = stage;
            return true;
        }
        return false;
    }

    public void ResetStages()
    {
        themeManager.Change(stageRoot, -1);
        foreach (StageBlock sb in currentStageBlocks)
        {
            ResetStage(sb.gameObject);
        }
    }

    public void ResetStage(GameObject stage)
    {
        var node = stage.transform;
        
        themeManager.Apply(node);

        if (stageGapController != null)
        {
            stageGapController.Setup(node);
        }
        if (staminaPotionController != null)
        {
            staminaPotionController.Generate(node);
        }
        if (suitcaseController != null && RM_GameManager.instance.GameMode == GameMode.Normal) // NOTE: ゾンビモードではスーツケースは出さない
        {
            suitcaseController.Generate(node);
        }

        // Reactivates every descendant of the block recursively, so objects switched off during
        // play show again.
        for (int i = 0; i < node.childCount; ++i)
        {
            var childNode = node.GetChild(i);
            resetChild(childNode);
        }
    }

    private void resetChild(Transform node)
    {
        node.gameObject.SetActive(true);
        for (int i = 0; i < node.childCount; ++i)
        {
            var childNode = node.GetChild(i);
            resetChild(childNode);
        }
    }

    public void CloseGaps()
    {
        if (stageGapController != null)
        {
            stageGapController.Close();
        }
    }

    public void OpenGaps()
    {
        if (stageGapController != null)
        {
            stageGapController.Open();
        }
    }

    public void CloseGapsInCurrentStage(Vector3 position)
    {
        if (stageGapController == null)
        {
            return;
        }

        var current = GetCurrentStage(position);
        // The current block always has its gaps closed; the next one is closed too once position
        // is past the midpoint.
        stageGapController.CloseStage(current.transform, true);

        // close next stage too if current ratio is over 50%
        var ratio = GetRatioOnStage(current, position);
        if (ratio > 0.5f)
        {
            var next = GetNextStage(current);
            if (next != null)
            {
                stageGapController.CloseStage(next.transform, true);
            }
        }
    }

    public float GetStageSpeed(Vector3 position)
    {
        float x = position.x;
        // Blocks cover half-open ranges [start, start + length); a position outside every queued
        // block gives speed 0.
        foreach (StageBlock sb in currentStageBlocks)
        {
            Transform node = sb.gameObject.transform;
            float startX = node.position.x;
            if (x >= startX && x < startX + sb.length)
            {
                return sb.speed;
            }
        }

        return 0f;
    }

    public StageBlock GetCurrentStageBlock(Vector3 position)
    {
        float x = position.x;
        foreach (StageBlock sb in currentStageBlocks)
        {
            Transform node = sb.gameObject.transform;
            float startX = node.position.x;
            if (x >= startX && x < startX + sb.length)
            {
                return sb;
            }
        }

        return null;
    }

    public GameObject GetCurrentStage(Vector3 position)
    {
        StageBlock sb = GetCurrentStageBlock(position);
        return sb != null ? sb.gameObject : null;
    }

    public GameObject GetNextStage(GameObject current)
    {
        var node = current.transform;
        // Here block length comes from the x scale of a child named Ruler, and the next block must
        // start at exactly that x; otherwise null is returned.
        var nextPos = node.position.x + node.FindChild("Ruler").localScale.x;
        foreach (StageBlock sb in currentStageBlocks)
        {
            var obj = sb.gameObject;
            Transform objTr = obj.transform;
            if (objTr.position.x == nextPos)
            {
                return obj;
            }
        }

        return null;
    }

    public float GetRatioOnStage(GameObject stage, Vector3 position)
    {
        Transform stageTr = stage.transform;
        float start = stageTr.position.x;
        // Clamped to 0..1; e.g. start 10, Ruler scale 20 and position 15 give 5 / 20 = 0.25.
        float end = start + stageTr.FindChild("Ruler").localScale.x;
        if (position.x < start)
        {
            return 0f;
        }

        if (position.x >= end)
        {
            return 1f;
        }

        return (position.x - start) / (end - start);
    }

    public delegate void ForEachDelegate(StageBlock sb);
    public void ForEachCurrentStage(ForEachDelegate deleFunc)
    {
        // Visits the queued blocks oldest first.
        foreach (StageBlock sb in currentStageBlocks)
        {
            deleFunc(sb);
        }
    }

    #region nameplate battle
    public RM_NameplateBattleManager nameplateBattleManager;
    float previousStageBlockSpeed; // キャラドラ回収時のdisappearEffect時間が短くなる場合の対策

    public void ControllerConnectToBattleManager() 
    {
        // Hands this scene's potion and suitcase controllers to the battle manager;
        // nameplateBattleManager must be assigned first.
        nameplateBattleManager.staminaPotionController = staminaPotionController;
        nameplateBattleManager.suitcaseController = suitcaseController;
    }
    #endregion
}
