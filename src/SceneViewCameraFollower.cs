using UnityEngine;

/// <summary>
/// Runs in the editor as well as in play mode. The class holds no members.
/// </summary>
[ExecuteInEditMode]
public class SceneViewCameraFollower : MonoBehaviour {

	public SceneViewCameraFollower() { }

}
