using UnityEngine;

/// <summary>
/// Lays its children out in child order, cellWidth apart to the right and cellHeight apart
/// downwards, maxPerLine to a row (0: one row); inactive children take no cell.
/// </summary>
public class GridContainer : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public void AddChild(Transform child) {
		child.parent = transform;
	}

	/// <summary>
	/// Takes the child out at once, so a Reposition before its Destroy takes effect leaves no hole.
	/// </summary>
	public void RemoveChild(Transform child) {
		child.parent = null;
	}

	/// <summary>
	/// Null when there is no child at index.
	/// </summary>
	public Transform GetChild(int index) {
		return index < transform.childCount ? transform.GetChild(index) : null;
	}

	public void Reposition() {
		int x = 0;
		int y = 0;
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if(!child.gameObject.activeSelf) {
				continue;
			}
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			if(++x >= maxPerLine && maxPerLine > 0) {
				x = 0;
				y++;
			}
		}
	}
}
