using UnityEngine;

/// <summary>
/// Viewport camera should be a child of a 2D UI panel. It's purpose is to render the 3D content of the scene using another camera,
/// which in turn allows you to do things like render the UI on top of a 3D model in an inventory screen, for example.
/// Usually each panel has a UIViewport, which will duplicate the source camera's values, such as field of view, near/far clipping
/// planes, and so on, making it much easier to get things properly sized and positioned. The added benefit is that you can use the
/// regular camera controls (FOV, near/far clipping planes), which means you can scale and position the camera just like you would
/// any other object in the world, making it possible to show a single model in multiple viewports or multiple models in a single
/// viewport.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Reference (main) camera that this viewport should follow.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Viewport's top-left corner is where the camera starts rendering from, and the size defines its width and height.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Viewport's bottom-right corner determines viewport's size and aspect ratio, but is not part of the viewport itself.
	/// </summary>

	public Transform bottomRight;

	// Cached camera reference
	Camera mCam;

	/// <summary>
	/// Scale applied to the viewport height to get the orthographic size.
	/// </summary>
	
	public float fullSize = 1f;

	/// <summary>
	/// Falls back to Camera.main when no source camera is assigned.
	/// </summary>
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Duplicate the properties of the source camera, making it possible to position objects relative to the viewport and not the screen.
	/// </summary>

	void LateUpdate ()
	{
		// Runs only when both corners are set; sourceCamera must be non-null by this point.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so the rect starts at the bottom-right y. Example: on a
			// 1000x500 screen, a top-left at (100,400) and a bottom-right at (600,100) give (0.1,
			// 0.2, 0.5, 0.6).
			Rect location = new Rect(topLeftPos.x / Screen.width, bottomRightPos.y / Screen.height,
				(bottomRightPos.x - topLeftPos.x) / Screen.width, (topLeftPos.y - bottomRightPos.y) / Screen.height);
            // With fullSize 1 and that height of 0.6, orthographicSize becomes 0.6.
            float ratio = fullSize * location.height;
			if (location != mCam.rect) mCam.rect = location;
			if (mCam.orthographicSize != ratio) mCam.orthographicSize = ratio;
		}
	}
}
