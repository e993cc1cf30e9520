// Stand-in for Unity's engine (UnityEngine.Input): no touches and no keys unless the start sends them;
// a key is held for the frames the start gives (GetKeyDown reports its first frame only).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		static readonly HashSet<int> mouseDown = new HashSet<int>();

		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>Not Unity's: a key press that GetKeyDown reports for the next frame and GetKey for the frames it is held.</summary>
		public static void PressKey(KeyCode key, int frames = 1)
		{
			down.Add(key);
			held[key] = frames;
		}

		/// <summary>Not Unity's: a mouse button press reported for the next frame.</summary>
		public static void PressMouseButton(int button, Vector3 position)
		{
			mouseDown.Add(button);
			mousePosition = position;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }

		internal static void EndFrame()
		{
			down.Clear();
			mouseDown.Clear();
			foreach (KeyCode key in new List<KeyCode>(held.Keys))
				if (--held[key] <= 0)
					held.Remove(key);
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			touches = new Touch[0];
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		Menu = 319
	}
}
