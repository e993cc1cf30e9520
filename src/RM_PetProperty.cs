/// <summary>
/// The current role's pet (RM_Common.PetProperty, filled from the login reply) and pet lookups.
/// </summary>
public class RM_PetProperty {

	public byte id;
	public byte level;

	public static RM_Config.Pet GetConfigPet(byte petId) {
		return RM_ConfigPet.GetConfigPet(petId);
	}

	/// <summary>
	/// The popularity of a pet of this quality at that level: pop&lt;quality&gt; of the
	/// petUpgradeCost row of the level, 0 without a row.
	/// </summary>
	public static ushort getPetPop(byte level, byte quality) {
		foreach(RM_Config.PetUpgradeCost upgradeCost in RM_Config.petUpgradeCosts) {
			if(upgradeCost.level == level) {
				return (ushort)typeof(RM_Config.PetUpgradeCost).GetField("pop" + quality).GetValue(upgradeCost);
			}
		}
		return 0;
	}
}
