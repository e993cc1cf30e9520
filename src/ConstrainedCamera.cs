using UnityEngine;

public class ConstrainedCamera : MonoBehaviour 
{
	// Public variables for the script (pass in the transform we're going to be following).
	public Transform target;	
	public Vector3 offset;
	/// <summary>
	/// Each component of min should not exceed the matching component of max.
	/// </summary>
	public Vector3 min;
	public Vector3 max;
	/// <summary>
	/// Multiplied by Time.deltaTime as the lerp factor: at 5 and 0.02 s per frame the camera closes
	/// 10% of the remaining gap each frame.
	/// </summary>
	public float smoothing = 5f;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// LateUpdate is called once per frame, but after everything else has been calculated.
	void LateUpdate () 
	{
		// Calculate the target position, using the target's position and the offset.
		Vector3 targetCamPos = target.position + offset;
		
		// Clamp so we don't go outside the script's min/max values.
		targetCamPos.x = Mathf.Clamp(targetCamPos.x, min.x, max.x);
		targetCamPos.y = Mathf.Clamp(targetCamPos.y, min.y, max.y);
		targetCamPos.z = Mathf.Clamp(targetCamPos.z, min.z, max.z);
		
		// Lerp between our current position, and the position we want to go to.
		transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
	}
}
