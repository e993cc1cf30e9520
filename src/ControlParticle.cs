using UnityEngine;

/// <summary>
/// Draws the renderers (particles, sprites) under this object in renderQueue and sorting order sort,
/// so a 3D role or effect shows between the NGUI panels it sits in.
/// </summary>
public class ControlParticle : MonoBehaviour {
	public int renderQueue = 3000;
	public int sort;

	void Update() {
		foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
			r.material.renderQueue = renderQueue;
			r.sortingOrder = sort;
		}
	}
}
