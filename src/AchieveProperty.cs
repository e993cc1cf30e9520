/*
 * Lists the achievement kinds as numbered enum values and finds an achievement's configuration
 * entry by its byte id.
 */
using UnityEngine;

public class AchieveProperty : MonoBehaviour 
{
	
	#region Emumerates
	/// <summary>
	/// Values run from 1 to 22 with no gaps, so they can be cast to and from the byte ids used by
	/// GetConfigAch.
	/// </summary>
	public enum ACHEIVEMENT : int{
		Acheivement_SendEnergy 				 = 1,
		Acheivement_BuyItem    				 = 2,
		Acheivement_PlayGame   				 = 3,
		Acheivement_RunDistance				 = 4,
		Acheivement_RunDistanceAcc			 = 5,
		Acheivement_GetScore				 = 6,
		Acheivement_GetScoreAcc				 = 7,
		Acheivement_GetCoin					 = 8,
		Acheivement_GetCoinAcc				 = 9,
		Acheivement_JumpTimes				 = 10,
		Acheivement_Transcend				 = 11,
		Acheivement_PickUpItem				 = 12,
		Acheivement_PetLottery				 = 13,
		Acheivement_PetUpgrade				 = 14,
		Acheivement_EqpLottery				 = 15,
		Acheivement_EqpUpgrade				 = 16,
		Acheivement_Concerts				 = 17,
		Acheivement_ReciveEnergies			 = 18,
		Acheivement_Pop						 = 19,
		Acheivement_RoleLevel				 = 20,
		Acheivement_CommonSkill				 = 21,
		Acheivement_KillEnermy				 = 22,
	};
	#endregion
	
	public byte id;
	
	/// <summary>
	/// Scans RM_Config.achievements in order and returns the first entry whose id matches. It
	/// returns null when none matches, so callers must check the result before using it.
	/// </summary>
	public static RM_Config.Achievement GetConfigAch(byte id)
	{
		foreach (RM_Config.Achievement achv in RM_Config.achievements) {
			if (achv.id== id) {
				return achv;
			}
		}
		return null;
	}
}
