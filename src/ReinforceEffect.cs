using UnityEngine;
using System.Collections;

/// <summary>
/// Grows from scale 0 at 6 per second up to 2.5, about 0.42 s, holds for 1 s, then deactivates
/// itself. OnDisable puts the scale back to one.
/// </summary>
public class ReinforceEffect : MonoBehaviour
{
	private bool isShow;
	private float time;
	
	void Update ()
	{
		if (isShow)
		{
			time += Time.deltaTime * 6;
			transform.localScale = new Vector3 (time, time, time);
			if (transform.localScale.x >= 2.5f)
			{
				isShow = false;
				time = 0;
				StartCoroutine ("wait");
			}
		}
	}
	
	void OnEnable ()
	{
		isShow = true;
		transform.localScale = Vector3.zero;
	}
	
	void OnDisable ()
	{
		isShow = false;
		transform.localScale = Vector3.one;
		time = 0;
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
