using UnityEngine;

public class RM_CameraAdaptive : MonoBehaviour {
	public Camera _camera;
	// Use this for initialization
	void Start () {
		float width = Screen.width;
		float height = Screen.height;
		if (height > width) {
			float temp = height;
			height = width;
			width = temp;
		}
		
		// Screens wider than 3:2 keep the full viewport.
		if (height/width < 0.666666666666667) {
			return;
		}
		//使背景刚好为0.625的长宽比
		float width2 = width * 0.625f;
		
		if (width2 > height) { 
			return;
		}
		
		// Letterboxes to 0.625, e.g. 1024×768: (768 − 640) / 1536 ≈ 0.083 top and bottom.
		float offsetheight = (height - width2)/(2f * height);
		_camera.rect = new Rect(0,offsetheight,1,1 - 2f * offsetheight);
	}
}
