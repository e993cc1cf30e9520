using UnityEngine;

/// <summary>
/// Samples the frame rate once, after StartCheckFps, over FpsCheckTime seconds. It then picks one
/// resolution tier and disables its own GameObject.
/// </summary>
public class CCAndroidOptimization : MonoBehaviour {

	//FPS Indicator
	protected int mCurrentFPS;
	private float mLastInterval;
	private int mIdxFrames;
	private float mFps;

	private bool mCheckedStart = false;
	protected float mTimeSinceScriptStart;

	public float Level01Fps = 60;
	public float Level02Fps = 45;
	public float Level03Fps = 25;

	public Vector2 Level01Resolution = new Vector2(1024, 720);
	public Vector2 Level02Resolution = new Vector2(960, 640);
	public Vector2 Level03Resolution = new Vector2(720, 480);

	public float FpsCheckTime = 8;
	public int MinWidth = 360;	// 最小的大小
	public int StandardFPS = 45;

	private float mUpdateInterval = 0.5f;

	private void Start() {
		mIdxFrames = 0;
	}

	private void Update() {

		// Until StartCheckFps is called no frames are counted, so the sampling window starts at
		// that call.
		if (!mCheckedStart) {
			return;
		}

		mIdxFrames++;

		if (Time.realtimeSinceStartup > mLastInterval + FpsCheckTime) {
			// Average over the whole window: 240 frames in 8 seconds gives 30 fps.
			mFps = mIdxFrames / (Time.realtimeSinceStartup - mLastInterval);
			mIdxFrames = 0;
			mLastInterval = Time.realtimeSinceStartup;
			
			AdjustResolution();
		}
	}

	/// <summary>
	/// Starts the check fps.
	/// </summary>
	public void StartCheckFps() {
		mCheckedStart = true;
		mLastInterval = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Adjusts the resolution.
	/// </summary>
	public void AdjustResolution() {
		Debug.Log("Final FPS: " + mFps.ToString());
		
		// Tiers: up to 25 fps uses tier 3, up to 45 uses tier 2, up to 60 uses tier 1. Anything
		// faster keeps the current size.
		if (mFps <= Level03Fps) {
			// The vector's y is passed as the width and its x as the height, so 720x480 sets width
			// 480 and height 720.
			Screen.SetResolution((int)Level03Resolution.y, (int)Level03Resolution.x, true);
			Debug.Log("Android Use Resolution: " + Level03Resolution.ToString());
		} else if (mFps <= Level02Fps && mFps > Level03Fps) {
			Screen.SetResolution((int)Level02Resolution.y, (int)Level02Resolution.x, true);
			Debug.Log("Android Use Resolution: " + Level02Resolution.ToString());
		} else if (mFps <= Level01Fps && mFps > Level02Fps) {
			Screen.SetResolution((int)Level01Resolution.y, (int)Level01Resolution.x, true);
			Debug.Log("Android Use Resolution: " + Level01Resolution.ToString());
		} else {
			Screen.SetResolution(Screen.width, Screen.height, true);
			Debug.Log("Android Use Default Resolution.");
		}
		
		// This runs once. A new check needs the object reactivated and StartCheckFps called again.
		mCheckedStart = false;
		this.gameObject.SetActive(false);
	}

	public float Fps {
		get {
			return mFps;
		}
	}

}
