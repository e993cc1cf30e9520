/*
 * Pools AudioSource instances of one prefab under a child object named after that prefab. Play
 * hands out the first idle instance, creates a new one when willGrow is set, or otherwise stops
 * and reuses the oldest playing one. When an instance ends, onPlayEnd moves it from the playing
 * queue back to the idle list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RM_SoundPool : MonoBehaviour {
	
	Transform root;
	
	public AudioSource prefab;
	public string objectName { get { return prefab.name; } }
	public int poolAmount;
	public bool willGrow;
	[SerializeField] List<RM_Sound> pooledSources;
	Queue<RM_Sound> playingSources;
	
	void Awake () {
		GameObject go = new GameObject();
		go.name = objectName;
		go.transform.parent = transform;
		root = go.transform;
		
		pooledSources = new List<RM_Sound>();
		for(int i=0; i < poolAmount; i++) { 
			RM_Sound newItem = Create();
			pooledSources.Add(newItem);
		}
		
		playingSources = new Queue<RM_Sound>();
	}
	
	RM_Sound Create() {
		AudioSource source = Instantiate(prefab) as AudioSource;
		GameObject go = source.gameObject;
		go.SetActive(false);
		go.name = prefab.name;
		go.transform.parent = root;
		// The prefab must carry an RM_Sound component, since callers use what this returns.
		return go.GetComponent<RM_Sound>();
	}
	
	/// <summary>
	/// Removes this sound from the playing queue, keeping the order of the others.
	/// </summary>
	void onPlayEnd(RM_Sound sound) {
		sound.onEndNotify -= onPlayEnd;
		int count = playingSources.Count;
		for (int i = 0; i < count; i++) {
			RM_Sound s = playingSources.Dequeue();
			if (s != sound) {
				playingSources.Enqueue(s);
			}
		}
		pooledSources.Add(sound);
	}
	
	public RM_Sound Play(float volume, bool loop=false) {
		RM_Sound sound;

		if (pooledSources.Count > 0) {
			sound = pooledSources[0];
			pooledSources.RemoveAt(0);

		} else if (willGrow == true) {
			sound = Create();

		} else  {
			sound = playingSources.Peek();
			if (!sound) {
				return null;
			}
			// Stop fires onPlayEnd, which returns the sound to the idle list, so RemoveAt(0) takes
			// it back out.
			sound.Stop();
			pooledSources.RemoveAt(0);
		}

        // The handler is subscribed on each play and removed again in onPlayEnd, so handlers do
        // not pile up.
        sound.onEndNotify += onPlayEnd;
        sound.Play(volume, loop);
        playingSources.Enqueue(sound);

        return sound;
	}
	
	public void Stop() {
		// The queue is copied first because each Stop removes its sound from the queue.
		RM_Sound[] soundPlaying = playingSources.ToArray();
		for(int i=0; i < soundPlaying.Length; i++) {
			soundPlaying[i].Stop();
		}
	}

	public void Mute(bool mute) {
		foreach (RM_Sound s in playingSources) {
			s.Mute(mute);
		}
	}
	
	public void Volume(float volume) {
		foreach (RM_Sound s in playingSources) {
			s.Volume(volume);
		}
	}
}
