/*
 * Makes the object bob around its Start height: y is originalY plus sin(elapsed × frequency) ×
 * ratio, so it stays within ±ratio.
 */
using UnityEngine;

public class RM_ItemFromDie : MonoBehaviour 
{
	private Transform tf;
	private float offsetTime;
	
	public float ratio = 0.8f;
	public float frequency = 1f;
	public float forwardMultiply = 0.8f;
	
	private float originalY;
	
	// Use this for initialization
	void Start () 
	{
		tf = transform;
		offsetTime = Time.timeSinceLevelLoad;
		
		// Replaces the inspector frequency with a random one so several items bob out of step.
		frequency = Random.Range(0.5f, 1f);

		originalY = tf.position.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = tf.position;
		float offset = Mathf.Sin((Time.timeSinceLevelLoad - offsetTime) * frequency) * ratio;
		
		pos.y = originalY + offset;

        tf.position = pos;
	}
}
