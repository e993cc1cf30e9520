/*
 * Fills three sprite slots with characters: the first from the given id, the other two from random
 * draws that skip ids already taken. setPersonName calls setsecondpersonName, which calls
 * setthirdpersonName, so a single call fills all three.
 */
using UnityEngine;

public class ConcertDisplayPersonController : MonoBehaviour {

	public UISprite person;
	public UISprite secondperson;
	public UISprite thirdperson;
	
	private byte firstID =0;
	private byte secondID=0;
	
	public void setPersonName (byte id) {    
		if (id == 1)
			person.spriteName = "dengchao";
		if (id == 2)
			person.spriteName = "baoqiang";
		if (id == 3)
			person.spriteName = "baby";
		if (id == 4)
			person.spriteName = "zhengkai";
		firstID = id;
		Debug.Log("first"+firstID);

		setsecondpersonName();
	}

	public void setsecondpersonName(){
			int a = 0;
			// Keeps drawing floored random values until one is neither 0 nor the first id. This
			// makes the second character differ from the first.
			while(a==0 || a==firstID) {
				a =  Mathf.FloorToInt(Random.Range (1f, 5f)); 
			}
			switch (a)
			{
			case 1: secondperson.spriteName = "dengchao"; break;
			case 2: secondperson.spriteName = "baoqiang";break;
			case 3: secondperson.spriteName = "baby";break;
			case 4: secondperson.spriteName = "zhengkai";break;
			}
		     secondID = (byte)a;
		     Debug.Log("second"+secondID);
			setthirdpersonName();
	}
	
	public void setthirdpersonName(){
			int a = 0;
			// The third draw also excludes secondID, so it differs from both earlier picks.
			while(a==0 || a==firstID || a == secondID) {
				a =  Mathf.FloorToInt(Random.Range (1f, 5f)); 
			}
			switch (a)
			{
			case 1: thirdperson.spriteName = "dengchao"; break;
			case 2: thirdperson.spriteName = "baoqiang";break;
			case 3: thirdperson.spriteName = "baby";break;
			case 4: thirdperson.spriteName = "zhengkai";break;
			}
		   Debug.Log("third"+a);
	}
}
