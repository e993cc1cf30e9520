// Stand-in for NGUI's SpringPanel (not the real library): moves a scroll view's panel to the
// target at once (the clip offset follows, as NGUI does) and calls onFinished on the next frame,
// after the caller has set it.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		Transform t = go.transform;
		Vector3 offset = pos - t.localPosition;
		t.localPosition = pos;
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		enabled = false;
		if (onFinished != null)
			onFinished();
	}
}
