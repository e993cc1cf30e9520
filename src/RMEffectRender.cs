using UnityEngine;

/// <summary>
/// Attach this component to the HUD or any other GameObject to control its render queue.
/// </summary>
[ExecuteInEditMode]
public class RMEffectRender : MonoBehaviour
{	
	public bool	runOnlyOnce			= false;	// Whether the render queue is only assigned once while playing
	public int renderQueue			= 30000;	// Render queue to assign to the game object

	void Update () {
		if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null) {
			// Sets the queue on the shared material, so every renderer using that material is
			// drawn at this queue, not just this one.
			GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
		}
		// When running only once in play mode, stop updating
		if (runOnlyOnce && Application.isPlaying){
			// In edit mode the queue is reapplied every update even with runOnlyOnce set; only
			// play mode disables after the first pass.
			enabled = false;
		}
	}
}
