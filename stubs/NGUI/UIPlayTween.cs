// Stand-in for NGUI's UIPlayTween (not the real library): plays the tweeners of its target (and of
// the target's children, if includeChildren) that belong to its tween group.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public GameObject tweenTarget;
	public int tweenGroup;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public bool includeChildren;

	/// <summary>Plays forward (or in reverse); the target is activated if it is not active.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!go.activeInHierarchy)
			go.SetActive(true);
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		if (playDirection == Direction.Reverse)
			forward = !forward;
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup)
				continue;
			if (playDirection == Direction.Toggle)
				forward = tw.amountPerDelta < 0f;
			if (resetOnPlay)
			{
				tw.Play(forward);
				tw.ResetToBeginning();
			}
			tw.Play(forward);
		}
	}
}
