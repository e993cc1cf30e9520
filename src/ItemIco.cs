using UnityEngine;

/// <summary>
/// The id of the pet or item an icon shows.
/// </summary>
public class ItemIco : MonoBehaviour {
	public int Id;
}
