// Request opcodes and values sent in packets. Each opcode is the number of the
// RM_OffLineController.ResponseForOpCodeN that answers the same request.

public enum OpCode
{
	TASK = 27,			// byte 3: daily task reward
	TASK_PROGRESS = 41	// daily task step, id and progress
}

public enum ClientAskCommon
{
	CLIENT_ASK_FEEDBACK = 27
}

public enum FeedBackData
{
	WEEK_CARD_ID = 12	// 周卡的编号固定为12
}

public enum ClientPackEvent
{
	CPE_SET_NEXT_ROLE = 37	// byte roleId: the relay role
}

public enum RM_MessageType
{
	UpgradePet = 14		// byte petId
}

/// <summary>
/// Reply states. 59: the week-card reward was already taken today (RM_VIPWeekAward reads the
/// same reply of packet 27 with the literal 59).
/// </summary>
public enum StateCommon
{
	FEEDBACK_TIME_ERROR = 59
}

/// <summary>
/// RM_Config.Award.type
/// </summary>
public enum AwardType
{
	WEEK_CARD = 12
}

public class RM_PacketDefine
{
	/// <summary>
	/// Goods type of a star store entry: the award type RM_DataManager.GetSingleAward gives for it.
	/// </summary>
	public enum RndStrGoodsType : byte
	{
		EET_Item = 7,
		EET_Equipment = 9,
		EET_Pet = 10
	}

	/// <summary>
	/// RM_Config.Pet.quality; quality n uses maxLevel<n> and coinPrice<n>/diamondPrice<n>.
	/// </summary>
	public enum PetQuality : byte
	{
		EPetQuality_1 = 1,
		EPetQuality_2 = 2,
		EPetQuality_3 = 3,
		EPetQuality_4 = 4
	}
}
