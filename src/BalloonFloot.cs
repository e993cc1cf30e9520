using UnityEngine;

/// <summary>
/// Keeps the object's x and z each frame and only rewrites its height.
/// </summary>
public class BalloonFloot : MonoBehaviour
{

    private Transform tf;
    private float offsetTime;
    private float originalY;

	// Use this for initialization
	void Start () {
        tf = transform;
        offsetTime = Time.timeSinceLevelLoad;
        originalY=tf.position.y;
	}
	
	// Update is called once per frame
	void Update () {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Vector3 pos = tf.position;
        // Bobs ±0.8 around the starting height, with the phase starting at zero when Start runs;
        // one cycle is about 1.57 s.
        float floatDis = Mathf.Sin((Time.timeSinceLevelLoad - offsetTime)*4)*0.8f;
        pos.y = originalY + floatDis;
        transform.position = pos;
	}
}
