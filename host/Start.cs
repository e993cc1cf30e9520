// The start's frame driving and typed commands: click <object path>, key <name>, frames <n>, show, quit.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Start
{
	/// <summary>Frames run after a tap or a key press, so what it started can show.</summary>
	public const int FramesAfterInput = 3;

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
		switch (parts[0])
		{
			case "click":
				GameObject target = GameObject.Find(argument);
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
				// the touch is handled in the next frame, after the Starts of what the last frame made
				PlayerLoop.Post(() => UICamera.Notify(target, "OnClick", null));
				PlayerLoop.RunFrames(FramesAfterInput);
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
				PlayerLoop.RunFrames(FramesAfterInput);
				return true;
			case "frames":
				PlayerLoop.RunFrames(int.Parse(argument));
				return true;
			case "show":
				Show(output);
				return true;
			case "quit":
				return false;
			default:
				output.WriteLine("commands: click <object path>, key <name>, frames <n>, show, quit");
				return true;
		}
	}

	/// <summary>Prints the scene's name and the text of every active label with its object path.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (!string.IsNullOrEmpty(label.text))
				output.WriteLine(PathOf(label.transform) + ": " + label.text);
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
