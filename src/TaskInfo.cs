using UnityEngine;

/// <summary>
/// Shows the text of the current daily task step, and a red point once progress reaches that step's
/// target.
/// </summary>
public class TaskInfo : MonoBehaviour {
	public UILabel taskLable;
	public GameObject taskBtn;
	public GameObject redPoint;
	public GameObject task;
	private uint _taskCourse=0;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (taskBtn).onClick = taskBtnClick;
		getTaskCourse();
	}

	void taskBtnClick (GameObject tBtn)
	{
		RM_SoundManager.PlaySound ("ClipButtonClick", false);
		// The dialog is parented to this panel.
		GameObject dig = AccessoryMethod.createDialog (task);
		dig.transform.parent = transform;
	}
	
	void getTaskCourse ()
	{
		// Progress is fetched when the panel starts. The waiting overlay is closed in
		// courseCallback, even when the state check fails.
		Waiting.instance.StartWaiting ();
		RM_ByteBuffer eventAchievement = new RM_ByteBuffer(256);
		// The request carries no fields, only an empty 256-byte buffer.
		RM_Common.NetworkManager.SendPacket((int)RM_NetworkManager.PacketType.GetEventAchievement, eventAchievement.data, courseCallback);
	}

	void courseCallback (int state, byte[] content)
	{
		Waiting.instance.StopWaiting (true);
		if (!RM_NetworkManager.CheckState (state, content))
			return;
		RM_ByteBuffer getTaskCourse = new RM_ByteBuffer (content.Length);
		// The reply layout is one byte for the step, one byte for the task id, then a uint32 of
		// progress.
		getTaskCourse.writeBytes (content, 0, 4294967295u);
		byte tasksStep = getTaskCourse.readUInt8 ();
		byte tasksId = getTaskCourse.readUInt8 ();
		uint tasksCourse = getTaskCourse.readUInt32 ();

		RM_Common.UserProperty.tasksStep = tasksStep;
		RM_Common.UserProperty.tasksId = tasksId;
		RM_Common.UserProperty.tasksCourse = tasksCourse;
		taskInfo ();
	}

	public void checkRedPoint(){
		// The target stays 0 until a step from 1 to 5 has been read, and a target of 0 always
		// shows the point.
		if(RM_Common.UserProperty.tasksCourse>=_taskCourse){
			redPoint.SetActive(true);
		}else if(redPoint.activeSelf){
			redPoint.SetActive(false);
		}
	}

	public void taskInfo(){
		byte taskId=RM_Common.UserProperty.tasksId;
		byte taskStep=RM_Common.UserProperty.tasksStep;
		uint course=RM_Common.UserProperty.tasksCourse;
		RM_Config.EveryDayTask task=RM_TaskProperty.GetConfigTask(taskId);
		// A step above 5 means all five steps are done, so the button is hidden.
		if (taskStep > 5) {
			taskLable.GetComponent<UILabel> ().text=RM_StringEnum.text(StringEnum.MissionClear);
			taskBtn.SetActive(false);
				}else {
			switch (taskStep) {
			case 1:
				taskLable.GetComponent<UILabel> ().text= AccessoryMethod.conditionInfo (task.questType, task.isAccumulate, task.quest1, 0);
				_taskCourse=task.quest1;
				break;
			case 2:
				taskLable.GetComponent<UILabel> ().text= AccessoryMethod.conditionInfo (task.questType, task.isAccumulate, task.quest2, 0);
				_taskCourse=task.quest2;
				break;
			case 3:
				taskLable.GetComponent<UILabel> ().text=AccessoryMethod.conditionInfo (task.questType, task.isAccumulate, task.quest3, 0);
				_taskCourse=task.quest3;
				break;
			case 4:
				taskLable.GetComponent<UILabel> ().text=AccessoryMethod.conditionInfo (task.questType, task.isAccumulate, task.quest4, 0);
				_taskCourse=task.quest4;
				break;
			case 5:
				taskLable.GetComponent<UILabel> ().text=AccessoryMethod.conditionInfo (task.questType, task.isAccumulate, task.quest5, 0);
				_taskCourse=task.quest5;
				break;
			}
		}
		checkRedPoint ();
	}
}
