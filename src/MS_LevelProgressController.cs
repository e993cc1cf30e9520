/*
 * Keeps a level label and an experience bar in step with the user's level and experience. It fills
 * both when enabled and refreshes them through callbacks registered in Awake; assigning those
 * callbacks replaces whatever handler was there before.
 */
using UnityEngine;

public class MS_LevelProgressController : MonoBehaviour
{
	public UILabel levelNum;
	public UISlider levelProgress;
	void Awake(){
		RM_Common.UserProperty.expChangeCallback = expChangeCallback;
		RM_Common.UserProperty.levelChangeCallback = levelChangeCallback;
	}
	void expChangeCallback()
	{
		if (levelProgress != null) {
			// The float cast avoids integer division, and the table is indexed by the current
			// level. For example, 30 exp against a reqEXP of 120 gives a bar value of 0.25.
			levelProgress.value = (float)RM_Common.UserProperty.exp * 1.0f / RM_Config.userLevelUps [RM_Common.UserProperty.level].reqEXP;
		}
		
	}
	
	void levelChangeCallback()
	{
		if (levelNum != null) {
			levelNum.text = RM_Common.UserProperty.level.ToString ();
		}
	}
	void OnEnable(){
		if (levelNum != null) {
			levelNum.text = RM_Common.UserProperty.level.ToString ();
		}
		if (levelProgress != null) {
			levelProgress.value = (float)RM_Common.UserProperty.exp * 1.0f / RM_Config.userLevelUps [RM_Common.UserProperty.level].reqEXP;
		}
	}
}
