using UnityEngine;

/// <summary>
/// Two-performer layout: the chosen performer plus a different one picked at random from ids 1 to
/// 4, with ConcertOnePersonController's sprites.
/// </summary>
public class ConcertTwoPersonController : ConcertOnePersonController {
	public UISprite secondperson;

	public new void setPersonName(byte id) {
		base.setPersonName(id);
		int second = id;
		while(second == id) {
			second = Random.Range(1, 5);
		}
		secondperson.spriteName = new string[] { "dengchao", "baoqiang", "baby", "zhengkai" }[second - 1];
	}
}
