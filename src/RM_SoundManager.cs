/*
 * Singleton that plays named clips through the RM_SoundPool components on its own object, keyed by
 * prefab name. It keeps separate lists of playing sounds and playing music, so volume and mute
 * changes reach them and also apply to later plays. Each started sound subscribes onPlayEnd, which
 * drops it from its list when it ends. PlayMusic with two names plays an intro once and then,
 * through twoMusicModeOnPlayEnd, starts the loop track, unless a StopMusic call has set
 * isLoopMusic back to true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RM_SoundManager : MonoBehaviour {
	
	public static RM_SoundManager instance;
	public const string ClipButtonClick = SoundEnum.ClipButtonClick;

	Hashtable _soundPools;
	List<RM_Sound> _playingSounds;
	List<RM_Sound> _playingMusics;

	string twoMusicMode_nextLoopMusicName;
	bool isLoopMusic;

    public float soundVolume { get; private set; }
    public float musicVolume { get; private set; }
    public bool soundMute { get; private set; }
	public bool musicMute { get; private set; }
	
	void Awake () {
		DontDestroyOnLoad(this);
		instance = this;
		
		_soundPools = new Hashtable();
		RM_SoundPool[] soundPools = gameObject.GetComponents<RM_SoundPool>();
		for(int i=0; i < soundPools.Length; i++) {
			// Hashtable.Add throws when two pools share a prefab name.
			_soundPools.Add(soundPools[i].objectName, soundPools[i]);
		}
		
		_playingSounds = new List<RM_Sound>();
		_playingMusics = new List<RM_Sound>();

        soundVolume = 1.0f;
        musicVolume = 1.0f;
        soundMute = false;
        musicMute = false;
	}

	public static void Pause(bool pause) {
		AudioListener.pause = pause;
	}

	public static void Stop() {
		StopSound();
		StopMusic();
	}

	public static void StopSound() {
		// Stopping fires onPlayEnd, which removes the sound from the list, so a copy is iterated
		// instead.
		RM_Sound[] soundPlaying = instance._playingSounds.ToArray();
		for (int i=0; i < soundPlaying.Length; i++) {
			soundPlaying[i].Stop();
		}
	}

	public static void StopSound(string ClipName) {
		RM_Sound[] soundPlaying = instance._playingSounds.ToArray();
		for (int i=0; i < soundPlaying.Length; i++) {
			// Only the first playing instance of that clip is stopped.
			if (ClipName.Equals(soundPlaying[i].ClipName())) {
				soundPlaying[i].Stop();
				break;
			}
		}
	}

	public static void StopMusic() {
		RM_Sound[] soundPlaying = instance._playingMusics.ToArray();
		for (int i=0; i < soundPlaying.Length; i++) {
			// Unsubscribing first keeps a stopped intro from starting its loop track.
			soundPlaying[i].onEndNotify -= instance.twoMusicModeOnPlayEnd;
			soundPlaying[i].Stop();
		}
		instance.isLoopMusic = true;
	}

	public static void StopMusic(string ClipName) {
		RM_Sound[] soundPlaying = instance._playingMusics.ToArray();
		for (int i=0; i < soundPlaying.Length; i++) {
			if (ClipName.Equals(soundPlaying[i].ClipName())) {
				soundPlaying[i].onEndNotify -= instance.twoMusicModeOnPlayEnd;
				soundPlaying[i].Stop();
				break;
			}
		}
		instance.isLoopMusic = true;
	}

	public static void SoundVolume(float volume) {
		instance.soundVolume = volume;
		List<RM_Sound> playingSoundsList = instance._playingSounds;
		foreach (RM_Sound s in playingSoundsList) {
			s.Volume(volume);
		}
	}
	
	public static void MusicVolume(float volume) {
		instance.musicVolume = volume;
		List<RM_Sound> playingMusicssList = instance._playingMusics;
		foreach (RM_Sound s in playingMusicssList) {
			s.Volume(volume);
		}
	}

    public static void MusicVolume(string ClipName, float volume)
    {
        // The stored music volume changes for all later music, though only the first matching clip
        // is adjusted now.
        instance.musicVolume = volume;
        List<RM_Sound> playingMusicssList = instance._playingMusics;
        foreach (RM_Sound s in playingMusicssList)
        {
            if (ClipName.Equals(s.ClipName()))
            {
                s.Volume(volume);
                break;
            }
        }
    }

	public static void Mute(bool mute) {
		MuteSound(mute);
		MuteMusic(mute);
	}

	public static void MuteSound(bool mute) {
		instance.soundMute = mute;
		List<RM_Sound> playingSoundsList = instance._playingSounds;
		foreach (RM_Sound s in playingSoundsList) {
			s.Mute(mute);
		}
	}
	
	public static void MuteMusic(bool mute) {
		instance.musicMute = mute;
		List<RM_Sound> playingMusicssList = instance._playingMusics;
		foreach (RM_Sound s in playingMusicssList) {
			s.Mute(mute);
		}
	}

	public static RM_Sound PlaySound(string soundName, bool loop=false) {
		Hashtable soundPools = instance._soundPools;
		RM_Sound sound = null;
		
		// An unknown name returns null without playing anything; a null from the pool is also left
		// untracked.
		if (soundPools.Contains(soundName)){
			sound = ((RM_SoundPool)soundPools[soundName]).Play(instance.soundVolume, loop);
			if (sound != null) {
				sound.Mute(instance.soundMute);
				sound.onEndNotify += instance.onPlayEnd;
				instance._playingSounds.Add(sound);
			}
		}
		return sound;
	}

	public static RM_Sound PlayMusic(string musicName, bool loop=true) {
		Hashtable soundPools = instance._soundPools;
        RM_Sound sound = null;

        if (soundPools.Contains(musicName))
        {
            sound = ((RM_SoundPool)soundPools[musicName]).Play(instance.musicVolume, loop);
            if (sound != null) {
				sound.Mute(instance.musicMute);
				sound.onEndNotify += instance.onPlayEnd;
				instance._playingMusics.Add (sound);
			}
		}
		return sound;
	}

	public static void PlayMusic(string introMusic, string loopMusic) {
		// An empty intro name plays the loop track directly.
		if (introMusic == string.Empty) {
			PlayMusic (loopMusic, true);
		} else {
			Hashtable soundPools = instance._soundPools;
			if (soundPools.Contains(introMusic)){
				RM_Sound sound = ((RM_SoundPool)soundPools[introMusic]).Play(instance.musicVolume, false);
				if (sound != null) {
					sound.Mute(instance.musicMute);
					sound.onEndNotify += instance.twoMusicModeOnPlayEnd;
					sound.onEndNotify += instance.onPlayEnd;
					instance._playingMusics.Add(sound);
					
					// The loop name is kept for twoMusicModeOnPlayEnd; isLoopMusic set to false
					// marks an intro as pending.
					instance.twoMusicMode_nextLoopMusicName = loopMusic;
					instance.isLoopMusic = false;
				}
			}
		}
	}
	
	void onPlayEnd(RM_Sound sound) {
		sound.onEndNotify -= onPlayEnd;
		// A sound sits in only one list, so the music list is searched only when the sound list
		// did not hold it.
		if (_playingSounds.Remove(sound) == false) {
			_playingMusics.Remove(sound);
		}
	}

	void twoMusicModeOnPlayEnd(RM_Sound sound) {
		sound.onEndNotify -= instance.twoMusicModeOnPlayEnd;
		// The loop starts only while isLoopMusic is still false, so any StopMusic call made after
		// the intro began prevents it.
		if (isLoopMusic == false) {
			PlayMusic (instance.twoMusicMode_nextLoopMusicName, true);
		}
	}
	
}
