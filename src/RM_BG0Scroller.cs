/*
 * Scrolls a sprite leftward each physics step by moveFactor times the game manager's ForwardSpeed
 * and wraps it back one sprite width so a tiled image loops. It stops while not gaming or paused.
 * FixedUpdate advances a pair of logical positions, and Update draws a lerp between them by the
 * fraction of the fixed step that has elapsed.
 */
using UnityEngine;

public class RM_BG0Scroller : MonoBehaviour
{
    public float moveFactor;
    float widthInPoints;
    RM_GameManager gameManager;
    Transform trans;
    Vector3 lastPosition;
    Vector3 currentPosition;
    float lastFixedUpdateTime;

    // Use this for initialization
    void Start()
    {
        gameManager = RM_GameManager.instance;
        trans = transform;
        currentPosition = trans.localPosition;
        lastPosition = currentPosition;
        widthInPoints = (GetComponent<Renderer>() as SpriteRenderer).bounds.size.x;
    }

    void FixedUpdate()
    {
        if (!gameManager.IsGaming || gameManager.IsPause) {
            return;
        }

        lastFixedUpdateTime = Time.time;
        lastPosition = currentPosition;

        float tempForward = currentPosition.x - moveFactor * Time.fixedDeltaTime * gameManager.ForwardSpeed;

        // Width 10, x -9.8 and step 0.5 give -10.3, which wraps to -0.3. lastPosition takes the
        // same x so Update does not sweep the sprite across the jump.
        if (tempForward < -widthInPoints)
        {
            tempForward += widthInPoints;            
            lastPosition.x = tempForward;
        }

        currentPosition.x = tempForward;
    }

    void Update()
    {
        float timeAfterFixedUpdate = Time.time - lastFixedUpdateTime;
        float interpolationFactor = timeAfterFixedUpdate / Time.fixedDeltaTime;
        trans.localPosition = Vector3.Lerp(lastPosition, currentPosition,
                    interpolationFactor);

    }

}
