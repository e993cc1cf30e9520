/*
 * Shows a web notice in a UniWebView inset from the screen edges, then advances the tutorial when
 * closed. Start converts UI-space margins to pixel insets and calls showNotice. OnLoadComplete
 * shows the page or stores the error. close chooses the next tutorial steps by tutorialState;
 * state 4 first requests the role list and finishes in callback. close marks the notice as shown
 * and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RM_Notice : MonoBehaviour {
	
	string _errorMessage;
	public GameObject closeBtn;
	
	UISprite uisp;
	
	/// <summary>
	/// Insets are in screen pixels, computed once in Start and returned for every orientation.
	/// </summary>
	int topInset = 0;
	int leftInset = 0;
	int bottomInset = 0;
	UniWebView _webView;
	
	
	void Start()
	{	
		UIEventListener.Get(closeBtn).onClick = close;
		uisp = transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
		GameObject uiroot = GameObject.FindGameObjectWithTag("UIroot");
		Waiting._startWaiting(false);
		// Keeps the screen awake while the notice is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		uisp.SetAnchor(uiroot, 50, 50, -50, -50);
		
		UIRoot r = (UIRoot)FindObjectOfType(typeof(UIRoot));

		// f is UI units per pixel; for example, activeHeight 640 on a 1280-pixel screen gives 0.5,
		// so the top inset is ceil(130 / 0.5) = 260 pixels.
		float f = (float)(r.activeHeight/(float)RM_Common.instance.ScreenHeight);
		topInset = Mathf.CeilToInt(130 / f);
		bottomInset = Mathf.CeilToInt(90 / f);
		
		leftInset = Mathf.CeilToInt(70 / f);

		showNotice();		  
	}


	/// <summary>
	/// Each tutorialState selects its own step list from RM_Config.tutorialTexts by
	/// forceTutorialId; unlisted states only update the tutorial state.
	/// </summary>
	void close(GameObject go)
	{
		RM_SoundManager.PlaySound("ClipButtonClick");
		Waiting.instance.StopWaiting(false);
		
		if(RM_GlobalData.tutorialState == 2)
		{
			TutorialDialogController.Instance.doTutorial();
		}
		else if(RM_GlobalData.tutorialState == 3)
		{
			// When main task 1 has no data, state 3 does nothing further here.
			if(TaskTool.getMainTaskData(1) != null)
			{
				if(TaskTool.getMainTaskData(1).isFinished)
				{
					TutorialDialogController.Instance.doTutorial();
				}
				else
				{
					List<RM_Config.TutorialText> list = new List<RM_Config.TutorialText>();
					
					for(int j = 0; j < RM_Config.tutorialTexts.Length; j++)
					{
						if(RM_Config.tutorialTexts[j].forceTutorialId == 2)
						{
							list.Add(RM_Config.tutorialTexts[j]);
						}
					}
				
					TutorialDialogController.Instance.initCurrentTutorial(list);
				}
			}
			
		}
		else if(RM_GlobalData.tutorialState == 4)
		{
			// Asynchronous; the tutorial list for state 4 is built in callback.
			RM_Request.getRoleListRequest(callback);
		}
		
		else if(RM_GlobalData.tutorialState == 5)
		{
			List<RM_Config.TutorialText> list = new List<RM_Config.TutorialText>();
					
			for(int j = 0; j < RM_Config.tutorialTexts.Length; j++)
			{
				if(RM_Config.tutorialTexts[j].forceTutorialId == 5)
				{
					list.Add(RM_Config.tutorialTexts[j]);
				}
			}
			
			TutorialDialogController.Instance.initCurrentTutorial(list);
		}
		
		else if(RM_GlobalData.tutorialState == 6)
		{
			// Forced steps only run when task 3 is finished and tasks 1 and 2 have no data.
			if(TaskTool.getMainTaskData(3) != null && TaskTool.getMainTaskData(3).isFinished)
			{
				if(TaskTool.getMainTaskData(1) == null && TaskTool.getMainTaskData(2) == null)
				{
					List<RM_Config.TutorialText> list = new List<RM_Config.TutorialText>();
							
					for(int j = 0; j < RM_Config.tutorialTexts.Length; j++)
					{
						if(RM_Config.tutorialTexts[j].forceTutorialId == 6)
						{
							list.Add(RM_Config.tutorialTexts[j]);
						}
					}
					
					TutorialDialogController.Instance.initCurrentTutorial(list);
				}
				else 
				{
					TutorialDialogController.Instance.UpdateTutorialState();
				}
			}
			else 
			{
				TutorialDialogController.Instance.UpdateTutorialState();
			}
		}
		else
		{
			TutorialDialogController.Instance.UpdateTutorialState();
		}
		
		// The hand hint is shown below level 5 with no tutorial running, unless any main
		// achievement is already finished.
		if(!TutorialDialogController.Instance.ongoing && RM_Common.UserProperty.level < 5)
		{
			MainSceneController.instance.showHand = true;
			foreach(RM_GlobalData.MainAchivement ma in RM_GlobalData.myMainAchivements)
			{
				if(ma.isFinished)
				{
					MainSceneController.instance.showHand = false;
					break;
				}
			}
			
			if(GameObject.Find("_MainScene_RightMenu(Clone)") != null)
				GameObject.Find("_MainScene_RightMenu(Clone)").GetComponent<MainRightMenuComponent>().runningButton.transform.FindChild("Hand Animation").gameObject.SetActive(MainSceneController.instance.showHand);
		}
		
		
		RM_GlobalData.noticeShowed = true;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Steps with uiElement "levelup" are dropped once the count so far plus role 2's level exceeds
	/// 5. With a level of 4, the first is kept (1 + 4 = 5) and the second is removed (2 + 4 = 6).
	/// </summary>
	void callback(int state,byte[] content)
	{
		Waiting.instance.StopWaiting(true);
		
		if(!RM_NetworkManager.CheckState(state, content))
		{
			return;
		}
		
		RM_Response.RoleInfoResponse(content);
		
		
		byte levelupCount = 0;
		
		List<RM_Config.TutorialText> list = new List<RM_Config.TutorialText>();
							
		for(int j = 0; j < RM_Config.tutorialTexts.Length; j++)
		{
			if(RM_Config.tutorialTexts[j].forceTutorialId == 4)
			{
				list.Add(RM_Config.tutorialTexts[j]);
				
				if(RM_Config.tutorialTexts[j].uiElement.Equals("levelup"))
				{
					levelupCount++;
				
					if(levelupCount + RM_RoleProperty.getRoleInfo(2).roleLevel > 5)
					{
						list.Remove(RM_Config.tutorialTexts[j]);
					}
				}
			}
		}
		
		TutorialDialogController.Instance.initCurrentTutorial(list);
	}
	
	
	
	void OnApplicationPause(bool paused) {
		// Hides the web view when the app pauses, while it is still tracked.
		if (paused && _webView != null) {
			_webView.Hide();
		}
	}
	

	/// 打开一个的公告
	void showNotice () {
		// 地址
		string url = "";

		// 放出
		url = "http://announcement.example/?time="+System.DateTime.Now.ToLongTimeString();
		
		// 加载WebView
		_webView = GetComponent<UniWebView>();
		// Handlers are only attached when the component is added here; an existing UniWebView on
		// the object gets none.
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		}
		
		// 传值并打开
		_webView.url = url;
		_webView.Load();
		// Cleared after Load starts; a failed load sets it again in OnLoadComplete.
		_errorMessage = null;
	}
	
	void OnLoadComplete (UniWebView webView, bool success, string errorMessage) {
		if (success) {
			Waiting.instance.StopWaiting(false);
			webView.Show();
		} else {
			Waiting.instance.StopWaiting(false);
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
		}
	}
	
	void OnEvalJavaScriptFinished (UniWebView webView, string result) {
		Debug.Log("js result: " + result);
	}
	
	bool OnWebViewShouldClose (UniWebView webView) {
		// Only the tracked view may close; clearing the reference also stops OnApplicationPause
		// from hiding it.
		if (webView == _webView) {
			_webView = null;
			return true;
		}
		return false;
	}
	
	UniWebViewEdgeInsets InsetsForScreenOreitation (UniWebView webView, UniWebViewOrientation orientation) {

		if (orientation == UniWebViewOrientation.Portrait) {
			// Portrait and landscape return the same insets, with leftInset also used for the
			// right edge.
			return new UniWebViewEdgeInsets(topInset, leftInset,
			                                bottomInset, leftInset);

		} else {
			return new UniWebViewEdgeInsets(topInset, leftInset,
			                                bottomInset, leftInset);
		}
	}
}
