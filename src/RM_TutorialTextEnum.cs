/// <summary>
/// Lists, for each tutorial, the text entries it shows in order, and looks up an entry's text and
/// speaking character in the loaded tutorial text config. Both lookups scan RM_Config.tutorialTexts
/// linearly, compare each row id with the enum value cast to short, and return the first match, so
/// they give results only after that config is loaded. When no row matches, text returns "unknown"
/// and roleId returns 0.
/// </summary>
public class RM_TutorialTextEnum
{
	/// <summary>
	/// Entries of the in-stage tutorial in the order listed. The arrays below follow the same
	/// pattern for the main, pet, equipment lottery, dressing, role upgrade, role clothing, fight
	/// preparation and concert tutorials.
	/// </summary>
	public static TutorialTextEnum[] TutorialTextEnums =
	{
		TutorialTextEnum.TutorialStageGreeting,
		TutorialTextEnum.TutorialStageNewMission,
		TutorialTextEnum.TutorialStageGetMission,
		TutorialTextEnum.TutorialStageComeOn,
		TutorialTextEnum.TutorialStageSlide,
		TutorialTextEnum.TutorialStageJump,
		TutorialTextEnum.TutorialStageBeCareful,
		TutorialTextEnum.TutorialStageDoubleJump,
		TutorialTextEnum.TutorialStageMissionBox,
		TutorialTextEnum.TutorialStageNoHP,
		TutorialTextEnum.TutorialStageHoldOn,
		TutorialTextEnum.TutorialStageAddHP,
		TutorialTextEnum.TutorialStageAcquireMissionBox,
		TutorialTextEnum.TutorialStageReadMission,
		TutorialTextEnum.TutorialStageLowStamina,
		TutorialTextEnum.TutorialStageRelay,
		TutorialTextEnum.TutorialStageFever,
		TutorialTextEnum.TutorialStageFinalMission,
		TutorialTextEnum.TutorialStageDiscussAB,
		TutorialTextEnum.TutorialStageDiscussDC,
		TutorialTextEnum.TutorialStageEnd
	};
	
	
	public static TutorialTextEnum[] tutorial_1_Main = 
	{
		TutorialTextEnum.MainInputName,
		TutorialTextEnum.MainRank,
		TutorialTextEnum.MainKeepOn,
		TutorialTextEnum.MainFriendList,
		TutorialTextEnum.MainContect,
		TutorialTextEnum.MainEveryday,
		TutorialTextEnum.MainBye,
		TutorialTextEnum.MainEnd
	};
	
	public static TutorialTextEnum[] Tutorial_2_Pet = 
	{
		TutorialTextEnum.PetGreeting,
		TutorialTextEnum.PetIntro,
		TutorialTextEnum.PetInterrupt,
		TutorialTextEnum.PetGoLottery, 
		TutorialTextEnum.PetChipLottery,
		TutorialTextEnum.PetGet,
		TutorialTextEnum.PetRemind,
		TutorialTextEnum.PetReturn
	};
	
	public static TutorialTextEnum[] Tutorial_3_EqpLottory =
	{
		TutorialTextEnum.EqpGreeting,
		TutorialTextEnum.EqpLike,
		TutorialTextEnum.EqpGoLottery,
		TutorialTextEnum.EqpLottery,
		TutorialTextEnum.EqpGet,
		TutorialTextEnum.EqpReturn,
	};

	public static TutorialTextEnum[] Tutorial_4_EqpDress =
	{
		TutorialTextEnum.EqpDress,
		TutorialTextEnum.EqpComeOn,
		TutorialTextEnum.EqpEnd,
	};

	public static TutorialTextEnum[] Tutorial_5_RoleUp =
	{
		TutorialTextEnum.RoleGreeting,
		TutorialTextEnum.RoleUgprade,
	};

	public static TutorialTextEnum[] Tutorial_6_RoleCloth =
	{
		TutorialTextEnum.RoleClothGreeting,
		TutorialTextEnum.RoleClothIntro,
		TutorialTextEnum.RoleClothReturn
	};

	public static TutorialTextEnum[] Tutorial_7_PrepareFight =
	{
		TutorialTextEnum.PrepareFightIntro,
		TutorialTextEnum.PrepareFightCommonSkill,
		TutorialTextEnum.PrepareFightItem,
		TutorialTextEnum.PrepareFightRun
	};

	public static TutorialTextEnum[] Tutorial_8_Concert =
	{
		TutorialTextEnum.ConcertIntro,
		TutorialTextEnum.ConcertConcert,
		TutorialTextEnum.ConcertPopIntro,
		TutorialTextEnum.ConcertPopImportance,
		TutorialTextEnum.ConcertPopRank,
		TutorialTextEnum.ConcertLocation,
		TutorialTextEnum.ConcertComeOn,
		TutorialTextEnum.ConcertEnd
	};



	

	
	/// <summary>
	/// Returns the textString of the first row with a matching id; if ids repeat, later rows are
	/// never reached.
	/// </summary>
	public static string text (TutorialTextEnum _enum)
	{
		foreach (RM_Config.TutorialText tt in RM_Config.tutorialTexts) {
			if (tt.id == (short)_enum)
				return tt.textString;
		}
		
		return "unknown";
	}

	/// <summary>
	/// Same search as text, but it returns the row's charId.
	/// </summary>
	public static byte roleId (TutorialTextEnum _enum)
	{
		foreach (RM_Config.TutorialText tt in RM_Config.tutorialTexts) {
			if (tt.id == (short)_enum)
				return tt.charId;
		}

		// Returns 0 when no row matches, which callers cannot tell apart from a row whose charId
		// is 0.
		return 0;
	}

}
