public static class RM_TaskProperty {

	/// <summary>
	/// The everyDayTask row with this id, or null.
	/// </summary>
	public static RM_Config.EveryDayTask GetConfigTask(byte id) {
		foreach(RM_Config.EveryDayTask task in RM_Config.everyDayTasks) {
			if(task.id == id) {
				return task;
			}
		}
		return null;
	}
}
