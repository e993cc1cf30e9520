/*
 * Switches stages between ground and gap layouts. Close turns gap mode on and applies it to every
 * current stage, and Setup applies the current mode to a newly placed stage. Open only clears the
 * flag, leaving stages as they are.
 */
using UnityEngine;

public class RM_StageGapController : MonoBehaviour {
	[HideInInspector]
	public RM_StageScene stageScene;

	public bool IsGapOn { get; private set; }

	public void Open() {
		IsGapOn = false;
	}

	public void Close() {
		IsGapOn = true;

		stageScene.ForEachCurrentStage( (sb)=> {
			CloseStage(sb.gameObject.transform);
		});
	}

	public void Setup(Transform stage) {
		CloseStage(stage, IsGapOn);
	}

	public void CloseStage(Transform stage, bool close = true) {
		// Grounds and Gaps children are always set to opposite active states.
		closeStageChild(stage.FindChild("Grounds"), 		!close);
		closeStageChild(stage.FindChild("Gaps"),    		 close);
	}

	void closeStageChild(Transform child, bool close) {
		for(int i = 0; i < child.childCount; i++) {
			child.GetChild(i).gameObject.SetActive(close);
		}
	}
}
