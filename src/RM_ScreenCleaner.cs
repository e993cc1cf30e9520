using UnityEngine;

/// <summary>
/// Clears the screen for a while: every harmful object (RM_Attack) on screen is disarmed and killed
/// by god power, as the grown runner kills what hits it.
/// </summary>
public class RM_ScreenCleaner : MonoBehaviour {
	float leftTime;

	public void Active(float duration) {
		leftTime = duration;
		gameObject.SetActive(true);
	}

	public void Clear() {
		leftTime = 0;
		gameObject.SetActive(false);
	}

	void Update() {
		RM_GameManager gameManager = RM_GameManager.instance;
		if(gameManager.IsPause) {
			return;
		}
		float centerX = gameManager.cameraController.transform.position.x;
		foreach(RM_Attack attack in FindObjectsOfType<RM_Attack>()) {
			if(attack.IsAttackable && Mathf.Abs(attack.transform.position.x - centerX) <= gameManager.ScreenWidthInPointsHalf) {
				attack.IsAttackable = false;
				RM_AttackMeta attackMeta = new RM_AttackMeta(gameObject, attack.gameObject, Vector3.right);
				attackMeta.isGodPower = true;
				attack.SendMessage("OnDie", attackMeta, SendMessageOptions.DontRequireReceiver);
			}
		}
		leftTime -= Time.deltaTime;
		if(leftTime <= 0) {
			Clear();
		}
	}
}
