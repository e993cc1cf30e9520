using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Floating numbers of the run's UI: the score of a collected coin rises from it (a ScoreNumberPos
/// copy of scoreNumber, reused once its text has cleared), and a coin group's bonus gets a number.
/// </summary>
public class RM_ScoreNumberController : MonoBehaviour {
	public static RM_ScoreNumberController instance;

	public GameObject scoreNumber;
	public GameObject bonusNumber;
	public float bonusTime = 1.5f;

	List<ScoreNumberPos> numbers = new List<ScoreNumberPos>();

	void Awake() {
		instance = this;
	}

	public void showSocreNumber(float score, Transform target) {
		ScoreNumberPos number = null;
		foreach(ScoreNumberPos free in numbers) {
			if(string.IsNullOrEmpty(free.label.text)) {
				number = free;
				break;
			}
		}
		if(number == null) {
			GameObject obj = (GameObject)Instantiate(scoreNumber);
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			number = obj.GetComponent<ScoreNumberPos>();
			numbers.Add(number);
		}
		number.setPos(RM_ScoreNumber.gameToScreen(target), (int)score);
	}

	/// <summary>
	/// The number comes inactive, for the caller to place and show; it goes away after bonusTime.
	/// </summary>
	public GameObject showBonusNumber(float bonus) {
		GameObject obj = (GameObject)Instantiate(bonusNumber);
		obj.GetComponentInChildren<UILabel>().text = "+" + Mathf.FloorToInt(bonus);
		obj.SetActive(false);
		Destroy(obj, bonusTime);
		return obj;
	}
}
