/*
 * Wraps one pooled AudioSource whose GameObject is active only while it plays. Ending, whether by
 * timer or by Stop, deactivates it and fires onEndNotify for its pool and for the sound manager.
 */
using UnityEngine;

public class RM_Sound : MonoBehaviour {

	AudioSource audioSource;
	void Awake () {
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	void OnDisable() {
		base.CancelInvoke();
	}

	public delegate void EndNotify(RM_Sound sound);
	public EndNotify onEndNotify;
	void onPlayEnd() {
		gameObject.SetActive(false);

		if (onEndNotify != null) {
			onEndNotify(this);
		}
	}

	public bool IsPlaying {
		get { return gameObject.activeInHierarchy && audioSource.isPlaying; }
	}

	public void Play(float volume, bool loop) {
		audioSource.volume = volume;
		audioSource.loop = loop;

		if (loop == false) {
			// Only one-shot sounds schedule their end after the clip's length; a looping sound
			// ends only through Stop.
			base.Invoke("onPlayEnd", audioSource.clip.length);
		}

		gameObject.SetActive(true);
	}

	public void Stop() {
		audioSource.Stop();
		onPlayEnd();
	}
	
    public void Mute(bool mute)
    {
        audioSource.mute = mute;
    }

	public void Volume(float volume) {
		audioSource.volume = volume;
	}

	public string ClipName() {
		return audioSource != null ? audioSource.clip.name : string.Empty;
	}

}
