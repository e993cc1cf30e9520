// Stand-in for NGUI's UICamera (not the real library): the event system's entry point. Nothing is
// ray-cast; a tap is delivered with Notify(go, "OnClick", null), which sends the message to the
// object as NGUI does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>A touch (or the mouse) as NGUI tracks it.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	/// <summary>The touch being processed while an event is delivered, else null.</summary>
	static public MouseOrTouch currentTouch;

	/// <summary>Sends the message to the object if it is active. While it runs, currentTouch is a
	/// touch on that object (a tap: it has not moved).</summary>
	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		MouseOrTouch before = currentTouch;
		if (currentTouch == null)
			currentTouch = new MouseOrTouch { current = go, pressed = go };
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		currentTouch = before;
	}
}
