using System.Collections.Generic;

/// <summary>
/// The bonuses of one run, filled from the game start reply (RM_GameRequest.responseStart):
/// one RoleProperty block for the main role and, when a relay role is set, a second one for it.
/// The run reads the fields of the role that runs now, which SwitchToMainRole and
/// SwitchToNextRole copy from its block.
/// </summary>
public class RM_GameProperty {

	public class RoleProperty {
		public float scoreAdd;
		public float coinAdd;
		public float expAdd;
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
		public float roleGoldCoinAdd;
		public SceneProperty[] sceneScoreAdd;
		public SceneProperty[] sceneGoldCoinAdd;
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

	// The role that runs now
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
		scoreAdd = p.scoreAdd;
		coinAdd = p.coinAdd;
		shieldTime = p.shieldTime;
		magnetTime = p.magnetTime;
		sprintTime = p.sprintTime;
		dropProtectTime = p.dropProtectTime;
		goldChangeTime = p.goldChangeTime;
		largenTime = p.largenTime;
		destroyEnemyScoreAdd = p.destroyEnemyScoreAdd;
		flyCoinAppearRate = p.flyCoinAppearRate;
		flyCoinScoreAdd = p.flyCoinScoreAdd;
		bonusAdd = p.bonusAdd;
		feverTimeScore = p.feverTimeScore;
		energyPlus = p.energyPlus;
		slowDrainFatigueSpeed = p.slowDrainFatigueSpeed;
		feverTimeMagnentEffect = p.feverTimeMagnentEffect;
		feverTimeBigEffect = p.feverTimeBigEffect;
		roleScoreAdd = p.roleScoreAdd;
		energyItemAddRatio = p.energyItemAddRatio;
		energyItemAddPercent = p.energyItemAddPercent;
		multiJumpUpperLimitAdd = p.multiJumpUpperLimitAdd;
		glide = p.glide;
		damageReduction = p.damageReduction;
		collectPropsScoreAdd = p.collectPropsScoreAdd;
		copperAdd = p.copperAdd;
		silverAdd = p.silverAdd;
		goldAdd = p.goldAdd;
		gemCopper = p.gemCopper;
		gemSilver = p.gemSilver;
		gemGold = p.gemGold;
		openRushTime = p.openRushTime;
		openRushDistance = p.openRushDistance;
		nameBattleArrowReduce = p.nameBattleArrowReduce;
		nameBattleTimeAddition = p.nameBattleTimeAddition;
		nameBattleTimeAddPercent = p.nameBattleTimeAddPercent;
		autoShield = p.autoShield;
	}
}
