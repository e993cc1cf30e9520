using UnityEngine;

/// <summary>
/// Holds no logic and can only serve as a component to attach.
/// </summary>
public class MainTaskController : MonoBehaviour {
}
