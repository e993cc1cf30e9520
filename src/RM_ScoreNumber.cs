using UnityEngine;

/// <summary>
/// Numbers on the NGUI layer.
/// </summary>
public static class RM_ScoreNumber {
	/// <summary>
	/// Where a run object appears on the UI: its screen point under the game camera, as a world point
	/// of the UI camera (z 0).
	/// </summary>
	public static Vector3 gameToScreen(Transform target) {
		Camera gameCamera = RM_GameManager.instance.cameraController.GetComponent<Camera>();
		Camera uiCamera = GameObject.FindGameObjectWithTag("UIroot").GetComponentInChildren<Camera>();
		Vector3 position = uiCamera.ScreenToWorldPoint(gameCamera.WorldToScreenPoint(target.position));
		position.z = 0;
		return position;
	}

	/// <summary>
	/// Shows number in digit sprites ("0" to "9") centred on parent, 20 apart as NumberAnimation
	/// lays its digits; returns the object holding the digits.
	/// </summary>
	public static GameObject showNumberUI(int number, Transform parent) {
		GameObject result = new GameObject("Number");
		result.layer = parent.gameObject.layer;
		result.transform.parent = parent;
		result.transform.localPosition = Vector3.zero;
		result.transform.localScale = Vector3.one;

		string digits = number.ToString();
		for(int i = 0; i < digits.Length; i++) {
			GameObject digit = new GameObject(digits[i].ToString());
			digit.layer = result.layer;
			digit.transform.parent = result.transform;
			digit.transform.localPosition = new Vector3(20 * i - 10 * (digits.Length - 1), 0, 0);
			digit.transform.localScale = Vector3.one;
			digit.AddComponent<UISprite>().spriteName = digits[i].ToString();
		}
		return result;
	}
}
