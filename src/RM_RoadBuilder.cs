using UnityEngine;

/// <summary>
/// Builds road over the gaps for a while: the stages shown and those loaded meanwhile get their gaps
/// closed (RM_StageManager.CloseGaps) until the time runs out.
/// </summary>
public class RM_RoadBuilder : MonoBehaviour {
	float leftTime;

	public bool IsActive { get { return leftTime > 0; } }

	/// <summary>
	/// A shorter duration does not cut a longer one already running.
	/// </summary>
	public void Active(float duration) {
		leftTime = Mathf.Max(leftTime, duration);
		RM_GameManager.instance.stageManager.CloseGaps();
	}

	public void Clear() {
		leftTime = 0;
		RM_GameManager.instance.stageManager.OpenGaps();
	}

	void Update() {
		if(IsActive && !RM_GameManager.instance.IsPause) {
			leftTime -= Time.deltaTime;
			if(!IsActive) {
				Clear();
			}
		}
	}
}
