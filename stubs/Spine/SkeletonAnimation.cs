// Stand-in for the Spine runtime (spine-unity SkeletonAnimation; spine-csharp Spine.AnimationState,
// TrackEntry, Skeleton, Bone): not rebuilt, a plain animation object that keeps the animation set on
// each track, its loop flag and the queued ones; nothing is drawn. The skeleton data is missing art:
// the skeleton has no bones and every animation lasts 0 s, so a track entry that does not loop ends at
// the next frame, and its Complete handlers are called then, as the runtime calls them at an
// animation's end. Queued entries (AddAnimation) start when their delay has passed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public bool loop;
	[NonSerialized] public Spine.Skeleton skeleton = new Spine.Skeleton();
	[NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();

	void Update()
	{
		state.Update(Time.deltaTime);
	}
}

namespace Spine
{
	public class Bone
	{
		readonly string name;
		public float worldX;
		public float worldY;

		public Bone(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Skeleton
	{
		public readonly List<Bone> Bones = new List<Bone>();
		public float A = 1f;
	}

	public class Animation
	{
		public string Name;
		public float Duration;
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal bool completed;

		public Animation Animation;
		public bool Loop;
		public float Time;
		public float Delay;
		public float EndTime;

		public event AnimationState.CompleteDelegate Complete;

		internal void OnComplete(AnimationState state, int trackIndex)
		{
			completed = true;
			if (Complete != null)
				Complete(state, trackIndex, 1);
		}
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		static TrackEntry NewEntry(string animationName, bool loop)
		{
			// No skeleton data: the animation has no keys and lasts 0 s.
			var animation = new Animation { Name = animationName };
			return new TrackEntry { Animation = animation, Loop = loop, EndTime = animation.Duration };
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			return tracks[trackIndex] = NewEntry(animationName, loop);
		}

		/// <summary>Queues after the track's last entry; a delay of 0 or less counts from that entry's end.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
				return SetAnimation(trackIndex, animationName, loop);
			while (last.next != null)
				last = last.next;
			TrackEntry entry = NewEntry(animationName, loop);
			entry.Delay = delay <= 0 ? delay + last.EndTime : delay;
			last.next = entry;
			return entry;
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null)
					continue;
				current.Time += delta;
				if (current.next != null && current.Time >= current.next.Delay)
				{
					current.next.Time = current.Time - current.next.Delay;
					tracks[i] = current = current.next;
				}
				if (!current.Loop && !current.completed && current.Time >= current.EndTime)
					current.OnComplete(this, i);
			}
		}
	}
}
