using UnityEngine;

public class FullScreenBlack : MonoBehaviour {
	public Material fullScreenBlack;
	private float black;
	public float blackTime = 3;
	// Use this for initialization
	void Start () {
		black = 0;
		// Overrides the Inspector value; black rises from 0 to 1 over 3 s, e.g. 0.5 after 1.5 s.
		blackTime = 3;
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		Graphics.Blit (source, destination, fullScreenBlack);
	} 
	
	// Update is called once per frame
	void Update () {
		if (black >= 1) {
			return;
		}
		blackTime -= Time.deltaTime;
		black = 1 - blackTime / 3;
		if (fullScreenBlack) {
			fullScreenBlack.SetFloat("_Float1", black);
		}
	}
}
