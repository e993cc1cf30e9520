/// <summary>
/// The current role (RM_Common.RoleProperty, filled from the login reply) and lookups of role
/// data.
/// </summary>
public class RM_RoleProperty {

	public byte id;
	public byte level;
	public byte maxLevel;
	public byte clothId;
	public int extraPopulationValue;
	public byte carId;
	public byte carLevel;

	public static RM_GlobalData.RoleInfo getRoleInfo(byte roleId) {
		return RM_ConfigRole.GetRole(roleId);
	}

	/// <summary>
	/// The roleLeveUp row of the role at that level, or null.
	/// </summary>
	public static RM_Config.RoleLevelUp getRoleLevelUp(byte roleId, byte level) {
		foreach(RM_Config.RoleLevelUp levelUp in RM_Config.roleLevelUps) {
			if(levelUp.roleId == roleId && levelUp.level == level) {
				return levelUp;
			}
		}
		return null;
	}

	/// <summary>
	/// The role's stamina at that level, which is the runner's full health on foot.
	/// </summary>
	public static uint health(byte roleId, byte level) {
		return getRoleLevelUp(roleId, level).stamina;
	}

	/// <summary>
	/// The player's own row of the competition list, matched by guid. When the player is not
	/// listed, the row is made from the current values.
	/// </summary>
	public static RM_GlobalData.CompetionList getMineInfo() {
		if(RM_GlobalData.competions != null) {
			foreach(RM_GlobalData.CompetionList competion in RM_GlobalData.competions) {
				if(competion.userId == RM_Common.NetworkManager.guid) {
					return competion;
				}
			}
		}
		RM_GlobalData.CompetionList mine = new RM_GlobalData.CompetionList();
		mine.userId = (int)RM_Common.NetworkManager.guid;
		mine.roleNickName = RM_GlobalData.me;
		mine.score = (int)RM_GlobalData.highestScore;
		mine.roleId = RM_Common.RoleProperty.id;
		mine.petId = RM_Common.PetProperty.id;
		mine.clothId = RM_Common.RoleProperty.clothId;
		mine.LEVEL = RM_Common.UserProperty.level;
		mine.vipLevel = RM_GlobalData.vipLevel;
		return mine;
	}

	/// <summary>
	/// Shows the new cloth of the current role in the player's own competition row.
	/// </summary>
	public static void setCompetionCloth(byte clothId) {
		if(RM_GlobalData.competions == null) {
			return;
		}
		for(int i = 0; i < RM_GlobalData.competions.Length; i++) {
			if(RM_GlobalData.competions[i].userId == RM_Common.NetworkManager.guid) {
				RM_GlobalData.competions[i].clothId = clothId;
			}
		}
	}

	public static void setRoleEqp(byte roleId, RM_GlobalData.Equip[] equips) {
		for(int i = 0; i < RM_GlobalData.roleInfos.Length; i++) {
			if(RM_GlobalData.roleInfos[i].roleId == roleId) {
				RM_GlobalData.roleInfos[i].equipments = equips;
				return;
			}
		}
	}
}
