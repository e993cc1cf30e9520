using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The bonuses a role brings to a run: a block of the game start reply, and the values of the role
/// that runs now.
/// </summary>
public class RM_RoleBonus {
	public float scoreAdd;
	public float coinAdd;
	public float shieldTime;
	public float magnetTime;
	public float sprintTime;
	public float dropProtectTime;
	public float goldChangeTime;
	public float largenTime;
	public float destroyEnemyScoreAdd;
	public float flyCoinAppearRate;
	public float flyCoinScoreAdd;
	public float bonusAdd;
	public float feverTimeScore;
	public ushort energyPlus;
	public float slowDrainFatigueSpeed;
	public float feverTimeMagnentEffect;
	public float feverTimeBigEffect;
	public float roleScoreAdd;
	public float energyItemAddRatio;
	public float energyItemAddPercent;
	public byte multiJumpUpperLimitAdd;
	public byte glide;
	public float damageReduction;
	public float collectPropsScoreAdd;
	public float copperAdd;
	public float silverAdd;
	public float goldAdd;
	public float gemCopper;
	public float gemSilver;
	public float gemGold;
	public ushort openRushTime;
	public ushort openRushDistance;
	public byte nameBattleArrowReduce;
	public float nameBattleTimeAddition;
	public float nameBattleTimeAddPercent;
	public byte autoShield;
}

/// <summary>
/// The bonuses of one run, filled from the game start reply (RM_GameRequest.responseStart):
/// one RoleProperty block for the main role and, when a relay role is set, a second one for it.
/// The run reads the fields of the role that runs now, which SwitchToMainRole and
/// SwitchToNextRole copy from its block.
/// </summary>
public class RM_GameProperty : RM_RoleBonus {

	public class RoleProperty : RM_RoleBonus {
		public float expAdd;
		public float roleGoldCoinAdd;
		public SceneProperty[] sceneScoreAdd;
		public SceneProperty[] sceneGoldCoinAdd;
	}

	public class SceneProperty {
		public byte id;
		public float add;
	}

	private System.Guid _gameGuid;
	public RoleProperty[] roleProperties;
	// Scene id -> score / coin bonus of the run (CalcAdd)
	public Dictionary<byte, float> sceneScoreDic = new Dictionary<byte, float>();
	public Dictionary<byte, float> sceneCoinDic = new Dictionary<byte, float>();

	public byte coinAddition;		// multiplier of the run's coins
	public float scoreAddtion = 1f;	// multiplier of the run's score; the start reply has none
	public byte randomTaskId;
	public byte nameplateRemains;

	/// <summary>
	/// The session of the run. A new run starts with it, so the scene bonuses of the last run
	/// are dropped here.
	/// </summary>
	public System.Guid gameGuid {
		get { return _gameGuid; }
		set {
			_gameGuid = value;
			sceneScoreDic.Clear();
			sceneCoinDic.Clear();
		}
	}

	public void SwitchToMainRole() {
		apply(0);
	}

	public void SwitchToNextRole() {
		apply(1);
	}

	/// <summary>
	/// Copies the block of a role; without one (no start reply, no relay role) every bonus is 0.
	/// </summary>
	void apply(int index) {
		RoleProperty p = (roleProperties != null && index < roleProperties.Length) ? roleProperties[index] : new RoleProperty();
		foreach (FieldInfo field in typeof(RM_RoleBonus).GetFields())
			field.SetValue(this, field.GetValue(p));
	}
}
