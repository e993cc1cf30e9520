/// <summary>
/// Lookups of equipment config.
/// </summary>
public static class RM_EqpProperty {

	public static RM_Config.Equipment GetConfigEqp(byte templateId) {
		foreach(RM_Config.Equipment equipment in RM_Config.equipments) {
			if(equipment.id == templateId) {
				return equipment;
			}
		}
		return null;
	}

	public static RM_Config.MaxEquipmentLevel getEqpMaxLevel(byte eqpId) {
		foreach(RM_Config.MaxEquipmentLevel maxLevel in RM_Config.maxEquipmentLevels) {
			if(maxLevel.eqpID == eqpId) {
				return maxLevel;
			}
		}
		return null;
	}

	/// <summary>
	/// The coins spent to reinforce an equipment of this quality from level 1 to level: the
	/// coinPrice&lt;quality&gt; of every equipmentUpgradeCost row below that level.
	/// </summary>
	public static uint getReinforceCost(byte level, byte quality) {
		uint cost = 0;
		foreach(RM_Config.EquipmentUpgradeCost upgradeCost in RM_Config.equipmentUpgradeCosts) {
			if(upgradeCost.eqpLevel < level) {
				cost += (uint)typeof(RM_Config.EquipmentUpgradeCost).GetField("coinPrice" + quality).GetValue(upgradeCost);
			}
		}
		return cost;
	}
}
