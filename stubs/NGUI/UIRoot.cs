// Stand-in for NGUI's UIRoot (not the real library): the top of the UI; scales itself so that
// activeHeight virtual pixels span two world units, as NGUI does.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
		FixedSizeOnMobiles
	}

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>The UI's height in virtual pixels: the fixed height, or the screen's clamped.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle != Scaling.PixelPerfect)
				return manualHeight;
			return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
		}
	}

	void Start()
	{
		Update();
	}

	void Update()
	{
		float calcActiveHeight = activeHeight;
		if (calcActiveHeight > 0f)
		{
			float size = 2f / calcActiveHeight;
			transform.localScale = new Vector3(size, size, size);
		}
	}
}
