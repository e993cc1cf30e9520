/*
 * Maps character ids 1 to 4 to sprite names on one sprite; any other id leaves the sprite
 * unchanged.
 */
using UnityEngine;

public class ConcertOnePersonController : MonoBehaviour {
	public UISprite person;
	public void setPersonName (byte id) {                      
		if (id == 1)
			person.spriteName = "dengchao";
		if (id == 2)
			person.spriteName = "baoqiang";
		if (id == 3)
			person.spriteName = "baby";
		if (id == 4)
			person.spriteName = "zhengkai";
	}
}
