using UnityEngine;

//触发点7
public class TirggerChangeButton : MonoBehaviour
{

		private GameObject TutorialRM;
		private GameObject UIroot;
	private RM_Tutorial_RunManager tutoGuaid;//导航面板脚本
private bool flag = true;

		// Use this for initialization
		void Start ()
		{

				UIroot = GameObject.FindGameObjectWithTag ("UIroot");
				TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");



		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		void OnTriggerEnter (Collider other)
		{
		// Only an object named exactly "Runner" fires this. Clearing flag means re-entering never
		// repeats the lock or the sprite swap.
		if(other.gameObject.name.CompareTo("Runner") == 0 && flag)
		{
			//滑铲、跳切换键别锁
			RM_Tutorial_RunManager.instance.IsLockJummp = true;
			RM_Tutorial_RunManager.instance.IsLockSlide = true;
			
			//加载GIF为操作完成
			UIroot.transform.GetChild (1).GetComponent<UISprite>().spriteName = "3";
			
			flag = false;
		}
		}
}
