using UnityEngine;

/// <summary>
/// The tutorial run's players. A new player has no relay role yet, so the role relayRoleId is made
/// the relay runner the tutorial's relay lesson hands over to.
/// </summary>
public class RM_Tutorial_GameManager_Player : RM_GameManager_Player {
	public static RM_Tutorial_GameManager_Player instance;

	public byte relayRoleId = 1;

	void Awake() {
		instance = this;
	}

	public override void SetupRoles() {
		base.SetupRoles();
		if(nextRunner == null) {
			nextRunner = createRunner(relayRoleId, 0, 1);
		}
	}

	/// <summary>
	/// Shows the runner taking a hit, for the low-energy lesson.
	/// </summary>
	public void palyanimation() {
		RM_GameManager.instance.runner.runnerAnimation.PlayEffectHurt();
	}
}
