/*
 * Moves a sprite leftward each physics step by moveFactor times ForwardSpeed and sends it to
 * startPoint once it passes endPoint. It stops while not gaming or paused. Update lerps between
 * the last two physics positions so the motion draws smoothly.
 */
using UnityEngine;

public class RM_BG1Scoller : MonoBehaviour
{
    public float moveFactor;

    public float endPoint;
    public float startPoint;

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
    }

    void FixedUpdate()
    {
        if (!gameManager.IsGaming || gameManager.IsPause)
        {
            return;
        }

        lastFixedUpdateTime = Time.time;
        lastPosition = currentPosition;

        float tempForward = currentPosition.x - moveFactor * Time.fixedDeltaTime * gameManager.ForwardSpeed;

        // The overshoot is dropped, so x resets exactly to startPoint. lastPosition matches it, so
        // the lerp shows no sweep.
        if (tempForward < endPoint)
        {
            tempForward = startPoint;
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
