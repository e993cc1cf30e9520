using UnityEngine;
using System.Collections;

public class ScoreNumberPos : MonoBehaviour {
	
	public UILabel label;
	
	private Vector3 mPos=Vector3.zero;
	private float x=0;
	private float y=-0.2f;
	private float alpha=1;
	private float scale=0.2f;
	
	private bool active=false;
	
	/// <summary>
	/// All animation state is reset, so a reused number restarts small. The coroutine blanks the
	/// label 0.5 s later.
	/// </summary>
	public void setPos(Vector3 pos,int num){
		mPos = pos;
		x=0;
		y=-0.2f;
		alpha=1;
		scale=0.2f;
		label.text="+"+num.ToString();
		active=true;
		StartCoroutine(relay());
	}
	
	IEnumerator relay(){
		yield return new WaitForSeconds(0.5f);
		active = false;
		label.text=string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		if(active){
			x-=Time.deltaTime;
			y+=Time.deltaTime/5;
			this.transform.position=mPos+new Vector3(x,y,0);
			// Scale grows 5 per second from 0.2, reaching 1 after 0.16 s. Alpha then drops 0.5 per
			// second, to about 0.83 when the text clears at 0.5 s.
			scale+=Time.deltaTime*5;
			this.transform.localScale=new Vector3(scale,scale,1);
			if(this.transform.localScale.x>=1){
				this.transform.localScale=new Vector3(1,1,1);
				alpha-=Time.deltaTime/2;
				// Every child must carry a UISprite.
				for(int i=0;i<this.transform.childCount;i++)
					this.transform.GetChild(i).GetComponent<UISprite>().alpha=alpha;
			}
		}
	}
}
