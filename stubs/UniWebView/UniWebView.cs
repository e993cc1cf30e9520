// Stand-in for the UniWebView plug-in (UniWebView, UniWebViewEdgeInsets, UniWebViewOrientation,
// UniWebViewHelper): not rebuilt, a web view that fetches and shows nothing. It keeps the url, the
// insets and whether it is shown; Load() reports completion (success) through OnLoadComplete on a
// later frame; Show() takes the insets for the screen's orientation from InsetsForScreenOreitation.
// Nobody can close a view that is not drawn, so OnWebViewShouldClose is never asked, and no
// JavaScript runs, so OnEvalJavaScriptFinished is never called.
using UnityEngine;

public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}

public struct UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public static class UniWebViewHelper
{
	public static int screenHeight
	{
		get { return Screen.height; }
	}

	public static int screenWidth
	{
		get { return Screen.width; }
	}
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

	public string url;
	public UniWebViewEdgeInsets insets;

	/// <summary>Not UniWebView's own: whether the view is shown.</summary>
	public bool shown;

	int loadFrame = -1;

	public void Load()
	{
		loadFrame = Time.frameCount;
	}

	public void Show()
	{
		if (InsetsForScreenOreitation != null)
			insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
		shown = true;
	}

	public void Hide()
	{
		shown = false;
	}

	void Update()
	{
		if (loadFrame >= 0 && Time.frameCount > loadFrame)
		{
			loadFrame = -1;
			if (OnLoadComplete != null)
				OnLoadComplete(this, true, null);
		}
	}
}
