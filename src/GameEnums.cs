/// <summary>
/// Other names the run code uses for RM_GlobalData.GameModeEnum values.
/// </summary>
public static class GameMode
{
	public const RM_GlobalData.GameModeEnum Normal = RM_GlobalData.GameModeEnum.NORMAL;
}

public static class Game_Mode
{
	public const RM_GlobalData.GameModeEnum ENDLESSRUNNING = RM_GlobalData.GameModeEnum.NORMAL;
}

public enum CarType : byte
{
	None = 0	// carId 0: no car
}

/// <summary>
/// Award reward type (rewardType1..3), as RM_DataManager.GetSingleAward gives them; 8 is a
/// nested award.
/// </summary>
public enum RewardType : byte
{
	Coin = 1,
	RMB = 2,
	Energy = 4,
	Exp = 5,
	Popularity = 6,
	Item = 7,
	Reward = 8,
	Equip = 9,
	Pet = 10
}

/// <summary>
/// costType of the message boxes: OK on a "not enough" box opens the purchase dialog.
/// </summary>
public enum PriceType
{
	COIN = 1,
	DIAMOND = 2
}

/// <summary>
/// Role ids (RM_Config.Role.id, the ids of RM_GlobalData.RoleName). The code does not pin which
/// role each name is: Angela, Leblanc and Chen follow the initials of RoleName (AB, LC, CH), Azhu
/// and Hansel take two of the other ids, leaving out the starting role 2.
/// </summary>
public enum RMRoleEnum : byte
{
	Hansel = 1,
	Angela = 3,
	Azhu = 4,
	Leblanc = 5,
	Chen = 6
}

/// <summary>
/// RM_Config.Store.goodsType; no member is named anywhere.
/// </summary>
public enum StoreGoodsType : byte
{
}

/// <summary>
/// index argument of RM_MessageBoxManager.showTextMessageBox.
/// </summary>
public static class MessageBoxType
{
	public const int onlyCancelMessageBox = 0;
}

/// <summary>
/// costType argument of RM_MessageBoxManager.showOnlyOKMessageBox.
/// </summary>
public static class TIPS
{
	public const int WORRING = (int)PriceType.DIAMOND;	// shown after "diamonds not enough"
}

/// <summary>
/// Clip names for RM_SoundManager.PlaySound.
/// </summary>
public static class SoundEnum
{
	public const string ClipButtonClick = "ClipButtonClick";
	public const string shizhuanghd = "shizhuanghd";
}
