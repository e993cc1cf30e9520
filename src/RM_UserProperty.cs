using System;
using UnityEngine;

/// <summary>
/// The player's own values, a component on the RM_Common object. The login reply fills it
/// (RM_Response.LoadingResponse). Setting coin, diamond, energy, the energy countdown, exp or
/// level calls the matching callback, which the menus use to redraw their labels.
/// </summary>
public class RM_UserProperty : MonoBehaviour {

	public delegate void ValueChangeCallback();
	// Main-task hooks: the coin and diamond spends are reported as TaskTool.mainTaskType
	// CostCoin / CostDiamond. RM_GlobalData.MainAchivement points them at TaskTool.checkMainAchivement.
	public delegate void MainTaskCallback(TaskTool.mainTaskType type, uint course, short param);

	public ValueChangeCallback coinChangeCallback;
	public ValueChangeCallback diamondChangeCallback;
	public ValueChangeCallback energyChangeCallback;
	public ValueChangeCallback energyRecoveryCallback;
	public ValueChangeCallback expChangeCallback;
	public ValueChangeCallback levelChangeCallback;
	public MainTaskCallback maintaskCoin;
	public MainTaskCallback maintaskDiamond;

	public byte _level;
	private uint _exp;
	private uint _coin;
	private uint _diamond;
	private byte _energy;
	private ushort _energyRecoveryTime;

	// Seconds left on the energy point that is recovering; the timer counts it down.
	public int recovertyTime;

	public byte continueDayTime;
	public byte tasksStep;
	public byte tasksId;
	public uint tasksCourse;

	public byte[] unlockRoleId = new byte[0];
	// The relay role of the next run and what it wears (from the game start reply).
	public byte nextRole;
	public byte nextRoleClothId;
	public byte nextRolePetId;
	public byte nextRoleLevel;
	public byte nextCarId;

	// Per run
	public byte reviveTimes;
	public byte relayTimes;
	public byte usedDiamond;
	public bool IsEndAutoItemUsed;
	public bool IsEndManualItemUsed;

	public int account360Id;

	public byte level {
		get { return _level; }
		set {
			_level = value;
			if(levelChangeCallback != null) {
				levelChangeCallback();
			}
		}
	}

	/// <summary>
	/// Experience inside the current level. A gain that reaches userLevelUps[level].reqEXP (the
	/// entry of the next level) takes that amount off and raises the level, as often as it
	/// reaches. Level 0 means the profile is not loaded yet, so the login reply's exp is kept as
	/// it is.
	/// </summary>
	public uint exp {
		get { return _exp; }
		set {
			bool gain = value > _exp;
			_exp = value;
			while(gain && _level > 0 && _level < RM_Config.userLevelUps.Length && RM_Config.userLevelUps[_level].reqEXP <= _exp) {
				_exp -= RM_Config.userLevelUps[_level].reqEXP;
				level = (byte)(_level + 1);
			}
			if(expChangeCallback != null) {
				expChangeCallback();
			}
		}
	}

	public uint coin {
		get { return _coin; }
		set {
			if(value < _coin && maintaskCoin != null) {
				maintaskCoin(TaskTool.mainTaskType.CostCoin, _coin - value, 0);
			}
			_coin = value;
			if(coinChangeCallback != null) {
				coinChangeCallback();
			}
		}
	}

	public uint diamond {
		get { return _diamond; }
		set {
			if(value < _diamond && maintaskDiamond != null) {
				maintaskDiamond(TaskTool.mainTaskType.CostDiamond, _diamond - value, 0);
			}
			_diamond = value;
			if(diamondChangeCallback != null) {
				diamondChangeCallback();
			}
		}
	}

	public byte energy {
		get { return _energy; }
		set {
			_energy = value;
			if(energyChangeCallback != null) {
				energyChangeCallback();
			}
		}
	}

	/// <summary>
	/// Seconds until the next energy point, as shown (0 when energy is full).
	/// </summary>
	public ushort energyRecoveryTime {
		get { return _energyRecoveryTime; }
		set {
			_energyRecoveryTime = value;
			if(energyRecoveryCallback != null) {
				energyRecoveryCallback();
			}
		}
	}

	/// <summary>
	/// Starts the energy refill: once a second the countdown goes down; at 0 energy gains one
	/// point and, below MAX_ENERGY, the next point takes RECOVERY_TIME seconds.
	/// </summary>
	public void startTimer() {
		CancelInvoke("energyRecovery");
		InvokeRepeating("energyRecovery", 1f, 1f);
	}

	void energyRecovery() {
		if(energy >= RM_GlobalData.MAX_ENERGY) {
			recovertyTime = 0;
			if(energyRecoveryTime != 0) {
				energyRecoveryTime = 0;
			}
			return;
		}
		// Energy fell below the maximum while no point was recovering: a new point starts.
		if(recovertyTime <= 0) {
			recovertyTime = RM_GlobalData.RECOVERY_TIME;
		}
		recovertyTime--;
		if(recovertyTime <= 0) {
			energy++;
			recovertyTime = energy < RM_GlobalData.MAX_ENERGY ? RM_GlobalData.RECOVERY_TIME : 0;
		}
		energyRecoveryTime = (ushort)recovertyTime;
	}

	/// <summary>
	/// Unix time in seconds.
	/// </summary>
	public long GetTimeStamp() {
		return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
	}
}
