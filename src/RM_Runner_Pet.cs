using UnityEngine;

public class RM_Runner_Pet : MonoBehaviour {

	public float ratio;
	public float frequency;

	public GameObject pet;

	[HideInInspector]
	public RM_Runner runner;

	Transform _transform;

	// Use this for initialization
	void Start () {
		_transform = transform; 
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = _transform.localPosition;

		float f = Mathf.Sin (Time.timeSinceLevelLoad * frequency) * ratio;
		// Replaces y outright, so the pet swings between -ratio and +ratio around its parent.
		pos.y = f;

		_transform.localPosition = pos;
	}

	public void showPet () {
		GameObject[] arr = GameObject.FindGameObjectsWithTag ("Pet");

		foreach (GameObject _go in arr) {
			// Hides each tagged object's parent, not the tagged object itself.
			_go.transform.parent.gameObject.SetActive (false);
		}

		if (pet != null) {
			pet.SetActive (true);
		}
	}
}
