using UnityEngine;

/// <summary>
/// A dropped pickup that floats: it bobs ratio up and down around the height it appeared at and
/// drifts forward at forwardMultiply times the run speed, so the runner slowly catches it up.
/// suitcase(true) makes it stay still where it was placed (a suitcase drop); each time it is shown
/// again from its pool, and on suitcase(false), it floats as set in the inspector.
/// </summary>
public class RM_Floating : MonoBehaviour {
	public float ratio = 0.8f;
	public float frequency = 1f;
	public float forwardMultiply = 0.8f;

	float floatingRatio;
	float floatingForwardMultiply;
	float originalY;
	float offsetTime;

	void Awake() {
		floatingRatio = ratio;
		floatingForwardMultiply = forwardMultiply;
	}

	void OnEnable() {
		ratio = floatingRatio;
		forwardMultiply = floatingForwardMultiply;
		originalY = transform.position.y;
		offsetTime = Time.timeSinceLevelLoad;
	}

	public void suitcase(bool isSuitcase) {
		ratio = isSuitcase ? 0 : floatingRatio;
		forwardMultiply = isSuitcase ? 0 : floatingForwardMultiply;
		originalY = transform.position.y;
	}

	void Update() {
		RM_GameManager gameManager = RM_GameManager.instance;
		if(gameManager.IsPause) {
			return;
		}
		Vector3 pos = transform.position;
		pos.x += gameManager.ForwardSpeed * forwardMultiply * Time.deltaTime;
		pos.y = originalY + Mathf.Sin((Time.timeSinceLevelLoad - offsetTime) * frequency) * ratio;
		transform.position = pos;
	}
}
