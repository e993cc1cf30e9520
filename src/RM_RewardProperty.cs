public static class RM_RewardProperty {

	/// <summary>
	/// The award row with this id, or null. Award ids are shorts, so this does not go through
	/// AccessoryMethod.getAwardConfig, which takes a byte.
	/// </summary>
	public static RM_Config.Award GetConfigAward(short id) {
		foreach(RM_Config.Award award in RM_Config.awards) {
			if(award.id == id) {
				return award;
			}
		}
		return null;
	}
}
