using UnityEngine;

/// <summary>
/// The scene theme's look of an NPC (big, small, wall): ChangeSkin shows the sprite of that name; an
/// unknown name leaves the sprite as it is.
/// </summary>
public class RM_NpcSkin : MonoBehaviour {
	public Sprite[] skins;

	public void ChangeSkin(string skinName) {
		for(int i = 0; i < skins.Length; i++) {
			if(skins[i].name == skinName) {
				GetComponentInChildren<SpriteRenderer>().sprite = skins[i];
				break;
			}
		}
	}
}
