using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The screens opened over the main menu, newest last, for its back button: Pop closes the newest
/// and shows the one under it again. A screen destroyed otherwise (by its own close button, or a
/// scene change) drops out.
/// </summary>
public static class BackButtonScript {
	static readonly List<GameObject> actions = new List<GameObject>();

	public static List<GameObject> Actions {
		get {
			actions.RemoveAll(panel => panel == null);
			return actions;
		}
	}

	public static void Push(GameObject panel) {
		Actions.Add(panel);
	}

	public static void Pop() {
		List<GameObject> panels = Actions;
		if(panels.Count == 0) {
			return;
		}
		Object.Destroy(panels[panels.Count - 1]);
		panels.RemoveAt(panels.Count - 1);
		if(panels.Count > 0) {
			panels[panels.Count - 1].SetActive(true);
		}
	}
}
