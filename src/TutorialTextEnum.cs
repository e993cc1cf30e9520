/// <summary>
/// Ids of the tutorialText rows (RM_TutorialTextEnum looks a row up by id). Each group of
/// RM_TutorialTextEnum gets ids from its number * 1000 + 1 (the run's TutorialTextEnums are
/// group 0). All ids stay below 10000, so none of them falls in a TutorialDialogController stage
/// (five- and six-digit ids).
/// </summary>
public enum TutorialTextEnum : short
{
	// TutorialTextEnums
	TutorialStageGreeting = 1,
	TutorialStageNewMission = 2,
	TutorialStageGetMission = 3,
	TutorialStageComeOn = 4,
	TutorialStageSlide = 5,
	TutorialStageJump = 6,
	TutorialStageBeCareful = 7,
	TutorialStageDoubleJump = 8,
	TutorialStageMissionBox = 9,
	TutorialStageNoHP = 10,
	TutorialStageHoldOn = 11,
	TutorialStageAddHP = 12,
	TutorialStageAcquireMissionBox = 13,
	TutorialStageReadMission = 14,
	TutorialStageLowStamina = 15,
	TutorialStageRelay = 16,
	TutorialStageFever = 17,
	TutorialStageFinalMission = 18,
	TutorialStageDiscussAB = 19,
	TutorialStageDiscussDC = 20,
	TutorialStageEnd = 21,
	// tutorial_1_Main
	MainInputName = 1001,
	MainRank = 1002,
	MainKeepOn = 1003,
	MainFriendList = 1004,
	MainContect = 1005,
	MainEveryday = 1006,
	MainBye = 1007,
	MainEnd = 1008,
	// Tutorial_2_Pet
	PetGreeting = 2001,
	PetIntro = 2002,
	PetInterrupt = 2003,
	PetGoLottery = 2004,
	PetChipLottery = 2005,
	PetGet = 2006,
	PetRemind = 2007,
	PetReturn = 2008,
	// Tutorial_3_EqpLottory
	EqpGreeting = 3001,
	EqpLike = 3002,
	EqpGoLottery = 3003,
	EqpLottery = 3004,
	EqpGet = 3005,
	EqpReturn = 3006,
	// Tutorial_4_EqpDress
	EqpDress = 4001,
	EqpComeOn = 4002,
	EqpEnd = 4003,
	// Tutorial_5_RoleUp
	RoleGreeting = 5001,
	RoleUgprade = 5002,
	// Tutorial_6_RoleCloth
	RoleClothGreeting = 6001,
	RoleClothIntro = 6002,
	RoleClothReturn = 6003,
	// Tutorial_7_PrepareFight
	PrepareFightIntro = 7001,
	PrepareFightCommonSkill = 7002,
	PrepareFightItem = 7003,
	PrepareFightRun = 7004,
	// Tutorial_8_Concert
	ConcertIntro = 8001,
	ConcertConcert = 8002,
	ConcertPopIntro = 8003,
	ConcertPopImportance = 8004,
	ConcertPopRank = 8005,
	ConcertLocation = 8006,
	ConcertComeOn = 8007,
	ConcertEnd = 8008,
}
