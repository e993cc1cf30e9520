/*
 * Sets the Effect child's stab and base sprites to the pair whose stab sprite name matches the
 * given skin name, looking up the renderers on first use.
 */
using UnityEngine;

public class RM_StabSkin : MonoBehaviour {
	
	public Sprite[] skinStabs;
	public Sprite[] skinBases;
	
	SpriteRenderer spriteStab;
	SpriteRenderer spriteBase;
	
	void init()
	{
		if(spriteStab == null)
		{
			var effect = transform.FindChild("Effect");
			spriteBase = effect.GetComponent<SpriteRenderer>();
			spriteStab = effect.FindChild("Stab").GetComponent<SpriteRenderer>();
		}
	}
	
	public void ChangeSkin(string skinName)
	{
		init();
		// Index i pairs skinStabs with skinBases, and when no name matches the sprites stay
		// unchanged.
		for(int i = 0; i < skinStabs.Length; i++)
		{
			if(skinName == skinStabs[i].name)
			{
				spriteStab.sprite = skinStabs[i];
				spriteBase.sprite = skinBases[i];
				break;
			}
		}
	}
}
