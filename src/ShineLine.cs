using UnityEngine;
using System.Collections;

/// <summary>
/// Flickers the sprite alpha through 0.3, 0.7, 0.3, 0.7 and 0.3. The first change comes after 0.33
/// s and the rest every 0.15 s, about 0.93 s in all.
/// </summary>
public class ShineLine : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(pausetime());
	}

	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	IEnumerator pausetime()
	{	
		
		yield return new WaitForSeconds(.33f);
		this.transform.GetComponent<SpriteRenderer>().color	 =	new Vector4(1f,1f,1f,0.3f);

		StartCoroutine(pausetime2());	
	}
	
	IEnumerator pausetime2()
	{
		
		yield return new WaitForSeconds(.15f);
		this.transform.GetComponent<SpriteRenderer>().color	 = new Vector4(1f,1f,1f,0.7f);
		StartCoroutine(pausetime3());	
	}
	
	IEnumerator pausetime3()
	{
		
		yield return new WaitForSeconds(.15f);
		this.transform.GetComponent<SpriteRenderer>().color	 = new Vector4(1f,1f,1f,0.3f);
		StartCoroutine(pausetime4());	
	}
	
	IEnumerator pausetime4()
	{
		
		yield return new WaitForSeconds(.15f);
		this.transform.GetComponent<SpriteRenderer>().color	 = new Vector4(1f,1f,1f,0.7f);
		StartCoroutine(pausetime5());	
	}
	
	IEnumerator pausetime5()
	{
		
		yield return new WaitForSeconds(.15f);
		// Ends at alpha 0.3, and nothing here restores full opacity.
		this.transform.GetComponent<SpriteRenderer>().color = new Vector4(1f,1f,1f,0.3f);
	}
}
