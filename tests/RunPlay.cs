// Test helper of the run: a guest with a prepared save, a level started from the menu, frames until
// something holds.
using System;
using UnityEngine;

static class RunPlay
{
	/// <summary>
	/// A fresh start, a guest on the main menu. A failed level leaves its flag set until a button of
	/// its end screen is tapped; a fresh start has it clear.
	/// </summary>
	public static void Guest()
	{
		RM_GlobalData.GQtaskFailed = false;
		Play.GuestOnMainMenu();
	}

	/// <summary>A fresh start; the save is made and changed before the guest logs in, then the main menu.</summary>
	public static void GuestWithSave(Action<RM_DataManager.UserData> change)
	{
		RM_GlobalData.GQtaskFailed = false;
		Play.GuestWithSave(change);
	}

	/// <summary>Level select, the level's button, then the start button of the ready screen.</summary>
	public static void StartLevel(int level)
	{
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/GQselectButton", "click UI Root/ModelSelect(Clone)/Levels/" + level,
			"click UI Root/PrepareFight(Clone)/RunningButton");
	}

	/// <summary>Runs frames until the condition holds (at most max); true if it does.</summary>
	public static bool Until(Func<bool> condition, int max = 600)
	{
		for (int i = 0; i < max && !condition(); i++)
			PlayerLoop.RunFrame();
		return condition();
	}

	public static RM_Runner Runner
	{
		get { return RM_GameManager.instance.runner; }
	}

	/// <summary>The run is under way: the runner runs on the ground at the stage's speed.</summary>
	public static bool Running()
	{
		return RM_GameManager.instance != null && RM_GameManager.instance.IsGaming && RM_GameManager.instance.ForwardSpeed > 0
			&& Runner.State == RM_Runner.STATE.Run;
	}
}
