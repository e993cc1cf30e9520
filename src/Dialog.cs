using UnityEngine;

/// <summary>
/// Base of the menu dialogs.
/// </summary>
public class Dialog : MonoBehaviour {
	protected void setButtonListener(GameObject button, UIEventListener.VoidDelegate onClick) {
		UIEventListener.Get(button).onClick = onClick;
	}
}
