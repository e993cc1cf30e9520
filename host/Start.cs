// The start's frame driving and typed commands: click <object path>, touch <object path>,
// type <object path> <text>, key <name> [frames], frames <n>, show, quit. A path segment "name#n"
// names the n-th active child of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Start
{
	/// <summary>Frames run after a tap or a key press, so what it started can show.</summary>
	public const int FramesAfterInput = 3;

	const string Usage = "commands: click <object path>, touch <object path>, type <object path> <text>, key <name> [frames], frames <n>, show, quit";

	/// <summary>Builds the first scene, registers the scenes and runs the frames that reach the login screen.</summary>
	public static void Boot()
	{
		PlayerLoop.Reset();
		Scenes.Register();
		Scenes.BuildFirstScene();
		PlayerLoop.RunFrames(5);
	}

	/// <summary>Runs one typed command; false when the program should end.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return true;
		string argument = parts.Length > 1 ? parts[1].Trim() : "";
		string[] words = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		GameObject target;
		int frames = 1;
		KeyCode key;
		switch (parts[0])
		{
			case "click":
			case "touch":
				target = Find(argument);
				if (target == null)
				{
					output.WriteLine("no active object " + argument);
					return true;
				}
				// A disabled button's collider takes no touch.
				Collider collider = target.GetComponent<Collider>();
				if (collider != null && !collider.enabled)
				{
					output.WriteLine(argument + " is not enabled");
					return true;
				}
				// the touch is handled in the next frame, after the Starts of what the last frame made;
				// touch is a press at the object's place, which the screens that ray-cast read
				if (parts[0] == "click")
					PlayerLoop.Post(() => UICamera.Notify(target, "OnClick", null));
				else
					PlayerLoop.Post(() => Input.PressMouseButton(0, target.transform.position));
				PlayerLoop.RunFrames(FramesAfterInput);
				return true;
			case "type":
				Type(argument, output);
				return true;
			case "key":
				if (words.Length == 0 || words.Length > 2 || !Enum.TryParse(words[0], true, out key) || words.Length == 2 && !int.TryParse(words[1], out frames) || frames < 1)
					break;
				Input.PressKey(key, frames);
				PlayerLoop.RunFrames(Math.Max(frames, FramesAfterInput));
				return true;
			case "frames":
				if (!int.TryParse(argument, out frames))
					break;
				PlayerLoop.RunFrames(frames);
				return true;
			case "show":
				Show(output);
				return true;
			case "quit":
				return false;
		}
		output.WriteLine(Usage);
		return true;
	}

	/// <summary>
	/// Types the text into the input at the path, or chooses that item of the popup list there; the
	/// path is the shortest start of the argument that names one.
	/// </summary>
	static void Type(string argument, TextWriter output)
	{
		for (int end = argument.IndexOf(' '); ; end = argument.IndexOf(' ', end + 1))
		{
			string path = end < 0 ? argument : argument.Substring(0, end);
			string text = end < 0 ? "" : argument.Substring(end + 1);
			GameObject target = Find(path);
			UIInput input = target == null ? null : target.GetComponent<UIInput>();
			UIPopupList popup = target == null ? null : target.GetComponent<UIPopupList>();
			if (input != null)
				input.value = text;
			else if (popup != null && popup.items.Contains(text))
				popup.value = text;
			else if (popup != null)
				output.WriteLine(path + " has the items: " + string.Join(", ", popup.items));
			else if (end >= 0)
				continue;
			else
				output.WriteLine("no active input or popup list at " + argument);
			PlayerLoop.RunFrames(FramesAfterInput);
			return;
		}
	}

	/// <summary>
	/// The active object at the path, as GameObject.Find looks (the first segment may be any object);
	/// "name#n" takes the n-th active object of that name under the same parent.
	/// </summary>
	public static GameObject Find(string path)
	{
		return Find(UnityEngine.Object.FindObjectsOfType<Transform>(), path.Split('/'), 0);
	}

	static GameObject Find(IEnumerable<Transform> level, string[] segments, int index)
	{
		string name = segments[index];
		int hash = name.LastIndexOf('#'), n = 0;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			name = name.Substring(0, hash);
		IEnumerable<Transform> named = level.Where(t => t != null && t.name == name && t.gameObject.activeInHierarchy);
		if (n > 0)
			named = named.Skip(n - 1).Take(1);
		foreach (Transform t in named.ToList())
		{
			GameObject found = index == segments.Length - 1 ? t.gameObject : Find(t.Cast<Transform>(), segments, index + 1);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Prints the scene's name, the text of every active label with its object path, and the path of
	/// every active object on the UI that takes a tap.
	/// </summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (!string.IsNullOrEmpty(label.text))
				output.WriteLine(PathOf(label.transform) + ": " + label.text);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.root.GetComponent<UIRoot>() != null && TakesTap(t.gameObject))
				output.WriteLine("tap " + PathOf(t));
	}

	/// <summary>An enabled collider; where the start made a button without one, a handler of the tap.</summary>
	static bool TakesTap(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider != null)
			return collider.enabled;
		return go.GetComponents<MonoBehaviour>().Any(mb => mb is UIEventListener ? ((UIEventListener)mb).onClick != null
			: mb.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
	}

	/// <summary>The object's path from its root, with "#n" where active siblings share its name.</summary>
	public static string PathOf(Transform t)
	{
		string name = t.name;
		if (t.parent != null)
		{
			List<Transform> alike = t.parent.Cast<Transform>().Where(s => s != null && s.name == t.name && s.gameObject.activeInHierarchy).ToList();
			if (alike.Count > 1)
				name += "#" + (alike.IndexOf(t) + 1);
		}
		return t.parent == null ? name : PathOf(t.parent) + "/" + name;
	}
}
