// Stand-in for Unity's engine (audio, particles, animation): plain objects that keep what is set on
// them; nothing is played or simulated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Nothing advances playback, so isPlaying stays true until Stop or Pause; in Unity it
		/// turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		/// <summary>
		/// The delay is ignored and playback counts as started at once.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop;
		public float duration = 5f;
		public bool IsAlive(bool withChildren = true) { return isPlaying; }

		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
		public void Pause(bool withChildren = true) { isPlaying = false; }
		public void Clear(bool withChildren = true) { }
		public void Simulate(float t, bool withChildren = true, bool restart = true) { }
		public void Emit(int count) { }
	}

	public class ParticleEmitter : Component
	{

		public void Emit() { }
	}

	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length;
		public float normalizedTime;
		public WrapMode wrapMode;
		public bool enabled;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	/// <summary>Keeps the clip names set on it and which one plays.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public string playing;

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name gets a new state here; Unity's indexer returns null for a clip
				// that was never added.
				if (!states.TryGetValue(name, out AnimationState s))
					states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { playing = clip == null ? "" : clip.name; return true; }
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation, float fadeLength = 0.3f) { playing = animation; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	/// <summary>Keeps the parameters and the state set on it.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public string state;

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1) { state = stateName; }
	}
}
