// Stand-in for the SmoothMoves 2D bone animation plug-in (SmoothMoves.BoneAnimation, UserTriggerEvent):
// not rebuilt, a plain animation object that keeps the clip played on it, each clip's speed, the mesh
// colour and the materials swapped on it; nothing is drawn. The animation data is missing art, so no
// user trigger (a frame event) is ever delivered: a registered trigger delegate is kept, not called.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	/// <summary>The event of a user trigger set on an animation frame.</summary>
	public class UserTriggerEvent
	{
		public string boneName;
	}

	/// <summary>The play settings of one clip.</summary>
	public class AnimationStateSM
	{
		public string name;
		public float speed = 1f;
	}

	public class BoneAnimation : MonoBehaviour
	{
		readonly Dictionary<string, AnimationStateSM> states = new Dictionary<string, AnimationStateSM>();
		UserTriggerDelegate userTriggerDelegate;

		/// <summary>The atlas materials; the atlas is missing art, so one blank material.</summary>
		public Material[] mMaterials = { new Material("BoneAnimation") };
		public Color mMeshColor = Color.white;

		/// <summary>Not SmoothMoves' own: the clip playing (null when stopped).</summary>
		public string playing;

		/// <summary>Not SmoothMoves' own: the swaps made by SwapMaterial, original to replacement.</summary>
		public readonly Dictionary<Material, Material> swappedMaterials = new Dictionary<Material, Material>();

		public AnimationStateSM this[string clipName]
		{
			get
			{
				if (!states.TryGetValue(clipName, out AnimationStateSM s))
					states[clipName] = s = new AnimationStateSM { name = clipName };
				return s;
			}
		}

		public void Play(string clipName)
		{
			playing = clipName;
		}

		public void CrossFade(string clipName)
		{
			playing = clipName;
		}

		public void Stop()
		{
			playing = null;
		}

		public void SwapMaterial(Material originalMaterial, Material swapMaterial)
		{
			swappedMaterials[originalMaterial] = swapMaterial;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate userTrigger)
		{
			userTriggerDelegate += userTrigger;
		}
	}
}
