using UnityEngine;

/// <summary>
/// One look of the stage, set in RM_ThemeManager's inspector.
/// </summary>
[System.Serializable]
public struct ThemeData {
	public int id;
	public GameObject background;
	public Sprite terrain;
	public Sprite gap;
}
