using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the tutorial run for its triggers and buttons (on the object tagged "TutorailRM"):
/// PauseRun pauses or resumes the run (each call flips it), OnJumpButton and OnSlideButton jump and
/// slide for the player, DisplayUI shows the jump and slide buttons, SetRunnerHealth and Relay show
/// low energy and the relay runner. While IsLockJummp or IsLockSlide is set the player cannot jump
/// or slide; both are set until the jump and slide lessons unlock them.
/// </summary>
public class RM_Tutorial_RunManager : MonoBehaviour {
	public enum RunUIEnum { JumpButton, SlideButton }

	public static RM_Tutorial_RunManager instance;

	[HideInInspector]
	public bool IsLockJummp = true;
	[HideInInspector]
	public bool IsLockSlide = true;
	/// <summary>
	/// Set once the tutorial's nameplate NPC has come out; Trigger7 pauses the run for it.
	/// </summary>
	[HideInInspector]
	public bool npcPause;

	void Awake() {
		instance = this;
	}

	void Update() {
		if(RM_GameManager.instance.gameManagerPlayer.npcRunner != null) {
			npcPause = true;
		}
	}

	/// <summary>
	/// The run reads the player's input in RM_GameManager.Update and the runner acts on it in the
	/// next FixedUpdate, so a locked press is dropped in between.
	/// </summary>
	void LateUpdate() {
		RM_Runner runner = RM_GameManager.instance.runner;
		if(runner == null) {
			return;
		}
		if(IsLockJummp) {
			runner.IsJumpPressed = false;
		}
		if(IsLockSlide) {
			runner.IsSlipPressed = false;
		}
	}

	public void PauseRun() {
		RM_GameManager.instance.PauseButton();
	}

	/// <summary>
	/// One short press, as the battle mode's jump button makes.
	/// </summary>
	public void OnJumpButton() {
		if(IsLockJummp) {
			return;
		}
		RM_GameManager.instance.JumpButton(true);
		StartCoroutine(releaseJump());
	}

	IEnumerator releaseJump() {
		yield return new WaitForSeconds(0.1f);
		RM_GameManager.instance.JumpButton(false);
	}

	/// <summary>
	/// Slides for time seconds.
	/// </summary>
	public void OnSlideButton(float time) {
		if(IsLockSlide) {
			return;
		}
		RM_GameManager.instance.SlipButton(true);
		StartCoroutine(releaseSlide(time));
	}

	IEnumerator releaseSlide(float time) {
		yield return new WaitForSeconds(time);
		RM_GameManager.instance.SlipButton(false);
	}

	public void DisplayUI(RunUIEnum ui, bool show) {
		Transform uiRoot = GameObject.FindGameObjectWithTag("UIroot").transform;
		uiRoot.FindChild(ui == RunUIEnum.JumpButton ? "Jump Button" : "Slip Button").gameObject.SetActive(show);
	}

	public void SetRunnerHealth(int health) {
		RM_GameManager.instance.runner.runnerProperty.health = health;
	}

	/// <summary>
	/// Hands the run over to the relay runner as RM_GameManager.Relay does, without the relay item:
	/// it comes in at the camera's follow point and gets the relay rush (state RoleRelay).
	/// </summary>
	public void Relay() {
		RM_GameManager gameManager = RM_GameManager.instance;
		RM_Runner nextRunner = gameManager.gameManagerPlayer.nextRunner;

		Vector3 position = gameManager.runner.transform.position;
		position.x = gameManager.cameraController.transform.position.x - gameManager.cameraController.followOffsetX;

		gameManager.runner.SetActive(false);
		gameManager.runner = nextRunner;
		nextRunner.runnerPhysics.resetGravity();
		nextRunner.SetActive(true);
		nextRunner.ResetPosition(position);
		gameManager.stageManager.SetupRunner(nextRunner);
		gameManager.State = RM_GameManager.STATE.RoleRelay;
	}
}
