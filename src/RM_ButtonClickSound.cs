using UnityEngine;

/// <summary>
/// Plays the click sound on NGUI's OnClick. tutorialOnly plays the same sound without a click.
/// </summary>
public class RM_ButtonClickSound : MonoBehaviour {

	void OnClick ()
	{
		RM_SoundManager.PlaySound ("ClipButtonClick");
	}

	void tutorialOnly()
	{
		this.OnClick();
	}
}
