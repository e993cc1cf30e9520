/*
 * Holds every game table read from JSON text assets as public static arrays, with one row class
 * per table. LoadAll fills the arrays one after another by asset name under Config in Resources.
 * It uses loadSettings for assets holding a JSON array and loadSetting for assets holding a single
 * JSON object, which it wraps in a one-element array. LitJson matches each JSON key to the public
 * field of the same name, so the row classes' field names and types define the file format. The
 * arrays stay null until LoadAll has run, and calling it again replaces each array it assigns with
 * newly parsed rows.
 */
using System;
using UnityEngine;
using LitJson;

//所有的配置表

public static class RM_Config
{
	/// <summary>
	/// One row of the achievement table. The five numbered achievement and award fields are
	/// separate columns rather than an array, so code that walks all five has to name each one or
	/// pick it by its suffix.
	/// </summary>
	public class Achievement
	{
		public short id ;
		public string desc;
		public byte achievementType ;
		public byte isAccumulate ;
		public int param1 ;
		public int param2 ;
		public uint achievement1 ;
		public uint achievement2 ;
		public uint achievement3 ;
		public uint achievement4 ;
		public uint achievement5 ;
		public int award1 ;
		public int award2 ;
		public int award3 ;
		public int award4 ;
		public int award5 ;
		public byte icon ;
	}
	public static Achievement[] achievements;
	/// <summary>
	/// One reward bundle with up to three slots. Each slot is a rewardType, rewardParam and
	/// rewardAmount group sharing a suffix, so slot 2 is rewardType2, rewardParam2 and
	/// rewardAmount2. Other tables point at rows here through awardId or rewardId fields, most of
	/// them short like this id.
	/// </summary>
	public class Award
	{
		public short id;
		public byte type;
		public short param;
		public byte rewardType1;
		public short rewardParam1;
		/// <summary>
		/// Amounts are unsigned, so a slot can only carry a zero or positive quantity; the same
		/// goes for the other two amount fields.
		/// </summary>
		public uint rewardAmount1;
		public byte rewardType2;
		public short rewardParam2;
		public uint rewardAmount2;
		public byte rewardType3;
		public short rewardParam3;
		public uint rewardAmount3;
		public byte doubleVIPLv ;
		public byte iconId ;
	}
	public static Award[] awards;
	// Award.type
	public enum RewardStyle : byte
	{
		REWARD_TASK = 7,	// random task reward, param = task id
	}
	// Award.rewardType1..3 (the same numbers as RM_DataManager.GetSingleAward)
	public enum ItemType1 : byte
	{
		ITEM_COIN = 1,
		ITEM_DIAMOND = 2,
		ITEM_BIG_SKILL = 7,
	}

	/// <summary>
	/// Both columns are bytes, so a slot count or an unlock price above 255 cannot be held in a
	/// row.
	/// </summary>
	public class BagUnlockPrice
	{
		public byte slotCount ;
		public byte unlockPrice ;
	}
	public static BagUnlockPrice[] bagUnlockPrices;

	/// <summary>
	/// One vehicle row. Several columns are doubles so that the JSON can give fractional rates.
	/// CarLevelUp rows point back through a byte carId with the same width as id.
	/// </summary>
	public class Car 
	{
		public byte id ;
		public string name ;
		public string artResource;
		public string driveSound ;
		public byte starLevel ;
		public string description;
		public byte unLockItemId;
		public short unLockItemNum ;
		public double oilConsume_Normal ;
		public double oilConsume_Attack ;
		public double damageRatio ;
		public byte obstacleDamage ;
		public double protectTime ;
		public byte levelCap ;
		public byte partItemId ;
		public short partItemNum ;
		public byte skill1;
		public byte skill2;
		public byte skill3;
		public byte skill4;
	}
	public static Car[] cars;

	/// <summary>
	/// Rows are told apart by the pair carId and level. The array keeps the JSON order and has no
	/// index by key, so finding, for example, car 3 at level 5 means scanning for both values or
	/// relying on how the file is sorted.
	/// </summary>
	public class CarLevelUp
	{
		public byte carId ;
		public byte level ;
		public byte itemCostId ;
		public short itemCostNum ;
		public short oil ;
		public byte skillLevel1;
		public byte skillLevel2;
		public byte skillLevel3;
		public byte skillLevel4;
	}
	public static CarLevelUp[] carLevelUps;

	/// <summary>
	/// Header row for a campaign. startTime and endTime stay raw strings; nothing here parses them,
	/// so each reader has to parse and compare them itself.
	/// </summary>
	public class CampaignHead
	{
		public short id;
		public byte type;
		public string name;
		public byte isActive ;
		public string startTime ;
		public string endTime ;
		public string desc ;
		public byte step ;
		public uint progress ;
	}
	public static CampaignHead[] campaignHeads;

	/// <summary>
	/// The CampaignTypeN tables link to a campaign through campaignId. It is a byte here and in
	/// types 2, 6, 7 and 8, but a short in type 3, so code comparing it with CampaignHead.id must
	/// allow for both widths.
	/// </summary>
	public class CampaignType1
	{
		public byte campaignId ;
		public byte condition ;
		public byte isAccumulate ;
		public uint param1 ;
		public byte param2 ;
		public short awardId ;
	}
	public static CampaignType1[] campaignType1s;

	public class CampaignType2
	{
		public byte campaignId ;
		public byte id ;
		public string packName ;
		public short rewardId ;
	}
	public static CampaignType2[] campaignType2s;

	public class CampaignType3
	{
		public short campaignId ;
		public byte step ;
		public byte conditionType ;
		public byte isAccumulate ;
		public uint param1 ;
		public uint param2 ;
		public short awardId ;
	}
	public static CampaignType3[] campaignType3s;

	/// <summary>
	/// Unlike the numbered tables that carry campaignId, this one has none, so the whole array
	/// reads as one list rather than rows split per campaign; types 9 and 10 have the same shape.
	/// </summary>
	public class CampaignType5
	{
		public byte accumLogin ;
		public short awardId ;
	}
	public static CampaignType5[] campaignType5s;

	public class CampaignType6
	{
		public byte id ;
		public byte campaignId ;
		public byte step ;
		public byte conditionType ;
		public byte isAccumulate ;
		public uint param1 ;
		public uint param2 ;
		public short awardId ;
	}
	public static CampaignType6[] campaignType6s;

	/// <summary>
	/// Carries its own startTime and endTime strings besides the ones in CampaignHead. Like those,
	/// they are kept unparsed.
	/// </summary>
	public class CampaignType7
	{
		public byte id ;
		public byte campaignId ;
		public byte conditionType ;
		public byte goldMultiple ;
		public string  startTime ;
		public string  endTime ;
	}
	public static CampaignType7[] campaignType7s;

	public class CampaignType8
	{
		public byte campaignId ;
		public byte id ;
		public string giftId ;
		public short awardId ;
	}
	public static CampaignType8[] campaignType8s;

	/// <summary>
	/// The weight is unsigned, so no row can carry a negative weight; a row with weight 0 is still
	/// loaded like any other.
	/// </summary>
	public class CampaignType9
	{
		public uint weight ;
		public short awardId ;
	}
	public static CampaignType9[] campaignType9s;

	public class CampaignType10
	{
		public byte day ;
		public short awardId ;
	}
	public static CampaignType10[] campaignType10s;

	/// <summary>
	/// The id is a UInt16, so ids run from 0 to 65535.
	/// </summary>
	public class CharString
	{
		public UInt16 id ;
		public string characterString;
	}
	public static CharString[] charStrings;

	public class CityName
	{
		public short id ;
		public string cityName ;
		public byte provinceId ;
	}
	public static CityName[] cityNames;

	/// <summary>
	/// The three equipment columns are bytes, the same width as Equipment.id.
	/// </summary>
	public class Cloth
	{
		public byte id;
		public byte charID;
		public string name ;
		public string artResource;
		public string uiResource;
		public byte clothRequired;
		public byte eqpId1;
		public byte eqpId2;
		public byte eqpId3;
		public byte skillId;
		public string desc ;
		public string uiDesc ;
	}
	public static Cloth[] clothes;

	/// <summary>
	/// A row is picked by the triple roleId, clothId and level. It loads from the asset named
	/// clothUpgrade, not from one named after the class.
	/// </summary>
	public class ClothUpdate
	{
		public byte roleId;
		public byte clothId;
		public byte level;
		public byte nameCardCost;
		public byte specAttr;
		public double param1;
		public double param2;
		
	}
	public static ClothUpdate[] clothupdates;

	public class CoinConfig
	{
		public string name ;
		public short score ;
		public double coin ;
	}
	public static CoinConfig[] coinConfigs;

	public class CommonSkill
	{
		public byte id;
		public string name;
		public string desc;
		public byte effect;
		public double effectValue;
		public double addPerLevel;
	}
	public static CommonSkill[] commonSkills;

	/// <summary>
	/// The three price columns pair with the three effect columns by suffix: coinPrice2 goes with
	/// effectValue2.
	/// </summary>
	public class CommonSkillUpgradeCost
	{
		public byte level ;
		public uint coinPrice1 ;
		public uint coinPrice2 ;
		public uint coinPrice3 ;
		public double effectValue1 ;
		public double effectValue2 ;
		public double effectValue3 ;
		public byte userLevelRequired ;
	}
	public static CommonSkillUpgradeCost[] commonSkillUpgradeCosts;

	public class ConcertLottery
	{
		public byte id;
		public UInt16 itemID;
		public uint weight;
	}
	public static ConcertLottery[] concertLottery;
	
	/// <summary>
	/// startPrice is a uint, while pricePerTime and priceCap are UInt16 and stay within 0 to 65535.
	/// </summary>
	public class ConcertPrice
	{
		public byte id ;
		public uint startPrice ;
		public UInt16 pricePerTime ;
		public UInt16 priceCap ;
		public byte staminaCost ;
	}
	public static ConcertPrice[] concertPrices;

	public class ConcertReward
	{
		public byte rewardId ;
		public short rewardPool ;
		public byte rewardLoot ;
	}
	public static ConcertReward[] concertRewards;

	/// <summary>
	/// Each reward range is stored as a pair of byte min and max columns. Nothing here checks that
	/// min does not exceed max.
	/// </summary>
	public class ConcertType
	{
		public byte concertId ;
		public short popReq ;
		public byte rewardPointsMin ;
		public byte rewardPointsMax ;
		public byte flowerRewardPointsMin ;
		public byte flowerRewardPointsMax ;
		public short goldRewardBase ;
		public byte goldRewardMultiple ;
	}
	public static ConcertType[] concertTypes;

	public class ConditionEnumDesc
	{
		public byte conditionEnum ;
		public string string1 ;
		public string string2 ;
		public string string3 ;
	}
	public static ConditionEnumDesc[] conditionEnumDescs;
	public class EnergyPlusPotion
	{
		public byte energyPlusPotion ;
	}
	public static EnergyPlusPotion[] energyPlusPotions ;
	/// <summary>
	/// Carries four attribute slots, with suffixes _1 to _4. Each slot groups a specAttr byte with
	/// two parameters, and each parameter has its own PerLevel companion column.
	/// </summary>
	public class Equipment
	{
		public byte id ;
		public string name ;
		public string desc ;
		public byte quality ;
		public byte isPassive ;
		public byte pop ;
		public byte popPerLevel ;
		public byte specAttr_1 ;
		public double paramOne_1 ;
		public double paramOnePerLevel_1 ;
		public double paramTwo_1 ;
		public double paramTwoPerLevel_1 ;
		public byte specAttr_2 ;
		public double paramOne_2 ;
		public double paramOnePerLevel_2 ;
		public double paramTwo_2 ;
		public double paramTwoPerLevel_2 ;
		public byte specAttr_3 ;
		public double paramOne_3 ;
		public double paramOnePerLevel_3 ;
		public double paramTwo_3 ;
		public double paramTwoPerLevel_3 ;
		public byte specAttr_4 ;
		public double paramOne_4 ;
		public double paramOnePerLevel_4 ;
		public double paramTwo_4 ;
		public double paramTwoPerLevel_4 ;
		public uint coinPrice ;
		public uint sellPart ;
	}
	public static Equipment[] equipments;

	public class EquipmentLottery
	{
		public byte id ;
		public byte eqpID ;
		public ushort coin ;
		public ushort exp ;
		public uint weight ;
	}
	public static EquipmentLottery[] equipmentLotteries;

	public class EquipmentSlotUnlock
	{
		public byte eqpSlotId ;
		public byte unlockType ;
		public byte isAccum ;
		public uint param1;
		public uint param2;
	}
	public static EquipmentSlotUnlock[] equipmentSlotUnlocks;

	/// <summary>
	/// Five parallel success rates, coin prices and diamond prices share the suffixes 1 to 5. A row
	/// is found by eqpLevel.
	/// </summary>
	public class EquipmentUpgradeCost
	{
		public byte eqpLevel ;
		public double successRate1 ;
		public double successRate2 ;
		public double successRate3 ;
		public double successRate4 ;
		public double successRate5 ;
		public uint coinPrice1 ;
		public uint coinPrice2 ;
		public uint coinPrice3 ;
		public uint coinPrice4 ;
		public uint coinPrice5 ;
		public uint diamondPrice1 ;
		public uint diamondPrice2 ;
		public uint diamondPrice3 ;
		public uint diamondPrice4 ;
		public uint diamondPrice5 ;
	}
	public static EquipmentUpgradeCost[] equipmentUpgradeCosts;

	public class Evaluation
	{
		public int score ;
		public string evaluation ;
	}
	public static Evaluation[] evaluations;

	public class EveryDayTask
	{
		public byte id ;
		public string desc;
		public byte questType;
		public byte isAccumulate;
		public short param1 ;
		public short param2 ;
		public uint quest1 ;
		public uint quest2 ;
		public uint quest3 ;
		public uint quest4 ;
		public uint quest5 ;
	}
	public static EveryDayTask[] everyDayTasks;

	/// <summary>
	/// Has the same fields as StageDifficulty but is loaded from a single JSON object, so
	/// feverStageDifficultys holds exactly one row, at index 0, once loaded.
	/// </summary>
	public class FeverStageDifficulty
	{
		public double startPos ;
		public double speed ;
		public byte difficulty ;
		public double realSpeed ;
	}
	public static FeverStageDifficulty[] feverStageDifficultys;

	public class FeverTimePool
	{
		public uint feverTimePool ;
		public uint addPerTime;
	}
	public static FeverTimePool[] feverTimePools ;

	public class FlowerAward
	{
		public byte level ;
		public UInt16 progress1 ;
		public UInt16 progress2 ;
		public UInt16 progress3 ;
		public short award1 ;
		public short award2 ;
		public short award3 ;
	}
	public static FlowerAward[] flowerAwards;

	public class GiftPop
	{
		public int weight ;
		public byte giftType ;
		public byte giftParam ;
	}
	public static GiftPop[] giftPops;

	public class GroupRule
	{
		public byte groupId ;
		public byte promoteRank ;
		public byte demoteRank ;
	}
	public static GroupRule[] groupRules;

	/// <summary>
	/// Loaded from a single JSON object, so initializeUsers holds exactly one element after
	/// LoadAll, and readers take index 0.
	/// </summary>
	public class InitializeUser
	{
		public uint exp ;
		public UInt16 level ;
		public UInt16 energy ;
		public UInt16 energyCD ;
		public UInt16 successiveLogin ;
		public uint coin ;
		public uint diamond ;
		public byte character ;
		public UInt16 charLevel ;
		public UInt16 commonSkillLevel ;
		public byte equipmentSlot ;
		public byte tagCap ;
		public uint itemCoolDown_111 ;
		public uint itemCoolDown_112 ;
		public uint itemCoolDown_101 ;
		public uint itemCoolDown_102 ;
		public UInt16 mingpaiConvertNum ;
		public byte equipPartLotteryCountDown ;
	}
	public static InitializeUser[] initializeUsers;

	public class InvestPlan
	{
		public byte id ;
		public byte type ;
		public UInt16 requirePlayerLv ;
		public UInt16 awardId ;
	}
	public static InvestPlan[] investPlans;
	
	/// <summary>
	/// These member names are capitalized, unlike most other tables, so the JSON keys for this
	/// table must use the same capitalized spelling to reach these fields.
	/// </summary>
	public class Item
	{
		public byte ItemID ;
		public byte Type ;
		public string Name;
		public string Description;
		public UInt16 coinPrice ;
		public UInt16 diamondPrice ;
		public byte autoUse ;
		public byte startUse ;
		public byte sortWeight ;
	}
	public static Item[] items;

	/// <summary>
	/// The score is a float, while most fractional columns elsewhere are doubles.
	/// </summary>
	public class ItemScore
	{
		public byte itemID ;
		public float score ;
	}
	public static ItemScore[] itemScores;

	public class LittleRush
	{
		public double rushOnFeverEnd ;
		public double rushOnRelay ;
		public double rushOnRevive ;
	}
	public static LittleRush[] littleRushes;

	public class LoadingTip
	{
		public short id ;
		public string tip ;

	}
	public static LoadingTip[] loadingTips;

	/// <summary>
	/// Weights are UInt16, whereas SuitcaseLoot uses short for the same column, so the two loot
	/// tables accept different ranges.
	/// </summary>
	public class Loot
	{
		public string prefabName ;
		public UInt16 weight ;
	}
	public static Loot[] loots;

	public class LotteryCost
	{
		public byte id;
		public byte type;
		public byte priceType;
		public UInt16 amount;
		public byte ticketId;
	}
	public static LotteryCost[] lotteryCosts;

	/// <summary>
	/// param1 is a uint while param2 is a short, so the two parameters accept different ranges.
	/// </summary>
	public class MainTask
	{
		public short id ;
		public string desc ;
        public byte questType ;
        public byte isAccumulate ;
        public uint param1;
		public short param2;
		public short rewardId ;
		public byte icon ;
		public byte levelRequire ;
	}
	public static MainTask[] mainTasks;

	public class MaxEquipmentLevel
	{
		public UInt16 eqpID ;
		public byte maxLevel ;
	}
	public static MaxEquipmentLevel[] maxEquipmentLevels;

	/// <summary>
	/// A single-object table with five fixed maxLevel columns, read from index 0 of maxPetLevels.
	/// </summary>
	public class MaxPetLevel
	{
		public byte maxLevel1;
		public byte maxLevel2;
		public byte maxLevel3;
		public byte maxLevel4;
		public byte maxLevel5;
	}
	public static MaxPetLevel[] maxPetLevels;

	public class MaxRoleLevel
	{
		public byte charID;
		public byte maxLevel;
	}
	public static MaxRoleLevel[] maxRoleLevels;

	/// <summary>
	/// Both columns are strings, so each value has to be converted by whoever reads it. The table
	/// loads from the asset named paymentTutorialParam_Server.
	/// </summary>
	public class PaymentTutorialParam
	{
		public string id;
		public string value;
	}
	public static PaymentTutorialParam[] paymentTutorialParam;

	public class NameCardBattle
    {
		public string id ;
		public string sbPrefab ;
		public byte cost ;
		public byte dayLimit ;
		public byte failLimit ;
		public byte tearLimit ;
		public double starProbability ;
		public double initTime ;
		public byte timeReduceNo ;
		public double timeReduceValue ;
		public byte arrowAddInterval ;
		public byte arrowAddNum ;
	}
	public static NameCardBattle[] nameCardBattles ;

	/// <summary>
	/// Three attribute slots with suffixes _1 to _3, laid out like Equipment, plus one extra
	/// attribute with its own two parameters and per-level columns.
	/// </summary>
	public class Pet
	{
		public byte id ;
		public string name ;
		public string desc ;
		public string artResource ;
		public byte quality ;
		public UInt16 pop ;
		public byte popPerLevel ;
		public byte specAttr_1 ;
		public double paramOne_1 ;
		public double paramOnePerLevel_1 ;
		public double paramTwo_1 ;
		public double paramTwoPerLevel_1 ;
		public byte specAttr_2 ;
		public double paramOne_2 ;
		public double paramOnePerLevel_2 ;
		public double paramTwo_2 ;
		public double paramTwoPerLevel_2 ;
		public byte specAttr_3 ;
		public double paramOne_3 ;
		public double paramOnePerLevel_3 ;
		public double paramTwo_3 ;
		public double paramTwoPerLevel_3 ;
		public byte extraAttr ;
		public double extraParam1 ;
		public double extraParamPerLevel1;
		public double extraParam2 ;
		public double extraParamPerLevel2 ;
		public byte relatedEqpID ;
		public byte part ;
	}
	public static Pet[] pets;

	public class PetLottery
	{
		public byte id ;
		public byte petID ;
		public ushort coin ;
		public ushort exp ;
		public uint weight ;
	}
	public static PetLottery[] petLotteries;

	public class PetUpgradeCost
	{
		public byte level ;
		public uint coinPrice1 ;
		public uint coinPrice2 ;
		public uint coinPrice3 ;
		public uint coinPrice4 ;
		public uint coinPrice5 ;
		public UInt16 diamondPrice1 ;
		public UInt16 diamondPrice2 ;
		public UInt16 diamondPrice3 ;
		public UInt16 diamondPrice4 ;
		public UInt16 diamondPrice5 ;
		public UInt16 pop1 ;
		public UInt16 pop2 ;
		public UInt16 pop3 ;
		public UInt16 pop4 ;
		public UInt16 pop5 ;
	}
	public static PetUpgradeCost[] petUpgradeCosts;

	/// <summary>
	/// Apart from price, every column is a string. Each of the last six named columns is a separate
	/// field, so adding another one needs both a new field here and the same key in the JSON.
	/// </summary>
	public class PricePool
	{
		public string id;
		public string name;
		public short price;
		public string goodinputid;
		public string liantong;
		public string mm;
		public string ios;
		public string ydjd;
		public string lenovo;
		public string kupai;
	}
	public static PricePool[] pricePools ;

	public class PropertyEnumDesc
	{
		public byte propertyEnum ;
		public string name ;
	}
	public static PropertyEnumDesc[] propertyEnumDescs;

	public class ProvinceName
	{
		public byte id ;
		public string provinceName ;
	}
	public static ProvinceName[] provinceNames;

	public class Push
	{
		public byte Id ;
		public int time ;
		public string title ;
		public string desc ;
		
	}
	public static Push[] pushs;

	public class RandomBuff
	{
		public byte id ;
		public short weight ;
		public byte attrEnum ;
		public double param1 ;
		public double param2 ;
	}
	public static RandomBuff[] randomBuffs;

	/// <summary>
	/// questType takes the numbers named by QuestType below. param1 and param2 are ints here,
	/// whereas MainTask uses uint and short for the same pair.
	/// </summary>
	public class RandomMission
	{
		public byte id ;
		public short weight ;
		public string desc ;
        public byte questType ;
        public byte isAccumulate ;
        public int param1;
		public int param2;
		public short rewardId ;
	}
	public static RandomMission[] randomMissions;
	// RandomMission.questType: the condition numbers of AccessoryMethod.conditionInfo, which are
	// TaskTool.taskType (RunDistance 4 ... Transcend 10 = tearTimes, KillEnemy 22)
	public enum QuestType : byte
	{
		TYPE_DISTANCE_ONCE = 4,
		TYPE_SCORE_ONCE = 5,
		TYPDE_COIN_ONCE = 6,
		TYPE_JUMP_ONCE = 7,
		TYPE_ITEM_ONCE = 9,
		TYPE_PETROL_ONCE = 10,
		TYPE_MONSTER_ONCE = 22,
	}

	public class RandomMissionMultiplier
	{
		public byte roleLevel ;
		public double conditionMultiplier ;
		public double rewardMultiplier ;
	}
	public static RandomMissionMultiplier[] randomMissionMultipliers;

	/// <summary>
	/// Loaded as a single object, so randomMissionRatios holds one row. It holds one ratio and one
	/// appearance distance range.
	/// </summary>
	public class RandomMissionRatio
	{
		public double ratio ;
		public short minAppearDistance ;
		public short maxAppearDistance ;
	}
	public static RandomMissionRatio[] randomMissionRatios;

	public class RandomName
	{
		public string nameString;
	}
	public static RandomName[] randomNames;

	public class RandomShop
	{
		public uint weight;
		public byte goodsType;
		public byte goodsId;
		public byte goodsAmount1;
		public byte goodsAmount2;
		public byte goodsAmount3;
		public uint diamondPrice;
		public uint coinPrice;
	}
	public static RandomShop[] randomShops;

	/// <summary>
	/// A single-object table. stillTime is a float, while the two chances are doubles.
	/// </summary>
	public class RandomShopChance
	{
		public double originalChance ;
		public double chanceAdd ;
		public float stillTime ;
		public byte refreshGem ;
	}
	public static RandomShopChance[] randomShopChances;

	public class RegionName 
	{
		public byte id ;
		public string regionName ;
	}
	public static RegionName[] regionNames;

	public class Role
	{
		public byte id;
		public string name;
		public string artResource ;
		public byte skill1;
		public byte skill2;
		public byte skill3;
		public byte tagPrice;
		public byte arrowAmount;
		public string description;
		public byte levelCap ;
	}
	public static Role[] roles;

	/// <summary>
	/// One row per role level. It loads from the asset named roleLeveUp, so that exact spelling has
	/// to match the file name.
	/// </summary>
	public class RoleLevelUp
	{
		public byte roleId;
		public byte level;
		public uint coinPrice ;
		public UInt16 tagPrice ;
		public UInt16 stamina ;
		public double scoreAdd ;
		public double coinAdd ;
		public double expAdd ;
		public UInt16 popularity ;
		public byte skillLevel1;
		public byte skillLevel2;
		public byte skillLevel3;
	}
	public static RoleLevelUp[] roleLevelUps;
	
	public class RoleSkill
	{
		public byte id;
		public string name;
		public string desc;
		public byte effect;
		public double param1;
		public double addPerLevel1;
		public double param2;
		public double addPerLevel2;
	}
	public static RoleSkill[] roleSkills;

	public class RushItem
	{
		public byte itemId ;
		public byte paramType ;
		public int paramValue ;
		public byte boostRatio ;
	}
	public static RushItem[] rushItems;

	public class SceneName
	{
		public byte id;
		public string name;
	}
	public static SceneName[] sceneNames;

	public class SceneTheme
	{
		public byte id ;
		public string small ;
		public string big ;
		public string harmful ;
		public string wall ;
		public string stab ;
	}
	public static SceneTheme[] sceneThemes;

	/// <summary>
	/// Loaded as an array, so the file may list several addresses in order. Readers choose which
	/// element to use.
	/// </summary>
	public class ServerAddress
	{
		public string serverAddress ;
	}
	public static ServerAddress[] serverAddresses;

	/// <summary>
	/// Same shape as FeverStageDifficulty, but loaded with loadSettings, so its JSON must be an
	/// array of rows.
	/// </summary>
	public class StageDifficulty
	{
		public double startPos ;
		public double speed ;
		public byte difficulty ;
		public double realSpeed ;
	}
	public static StageDifficulty[] stageDifficultys;

	/// <summary>
	/// Loaded with loadSettings, so its asset must be a JSON array, even though EnergyPlusPotion, a
	/// similar one-column table, uses the single-object loader.
	/// </summary>
	public class StaminaPotion
	{
		public double altDistance ;
		public double regeneration ;
	}
	public static StaminaPotion[] staminaPotions ;

	public class StatusCode
	{
		public UInt16 status;
		public string text;
	}
	public static StatusCode[] statusCodes;

	public class Store
	{
		public byte id;
		public byte goodsType ;
		public byte param ;
		public uint goodsAmount ;
		public byte currencyType ;
		public uint price ;
		public byte isRecommended ;
		public byte isDouble ;
	}
	public static Store[] stores;

	public class SuitcaseGenDistance
	{
		public short minDistance ;
		public short maxDistance ;
	}
	public static SuitcaseGenDistance[] suitcaseGenDistances;

	public class SuitcaseLoot
	{
		public string prefabName ;
		public short weight ;
	}
	public static SuitcaseLoot[] suitcaseLoots;

	/// <summary>
	/// Every column, including enabled, is a string, so any on/off check has to compare text rather
	/// than read a bool. This table is loaded as one object.
	/// </summary>
	public class TalkingData
	{
		public string enabled ;         
		public string appId ;       
		public string channelId ;           
		public string gameServer ;
	}
	public static TalkingData[] talkingDatas ;

	/// <summary>
	/// A single-object table. The distance columns are ints and the time and chance columns are
	/// doubles.
	/// </summary>
	public class TearTag
	{
		public int minDistance ;
		public int maxDistance ;
		public int distanceIncrease ;
		public int distanceIncreaseAdd ;
		public double baseTime;
		public double timeMultiplier ;
		public double roleAppearChance ;
		public short coinReward ;
		public short recoverStamina ;
	}
	public static TearTag[] tearTags ;

	public class TearStageBlock
	{
		public string zoneEntry ;
		public string zoneStay ;
		public string zoneExit ;
	}
	public static TearStageBlock[] tearStageBlocks ;

	public class TutorialText
	{
		public int id ;
		public byte charId ;
		public string textString ;
		public byte operateType ;
		public string uiElement ;
		public byte forceTutorialId ;
	}
	public static TutorialText[] tutorialTexts;
	
	public class UserLevelUp
	{
		public byte level ;
		public uint reqEXP;
		public double coinAdd ;
		public double scoreAdd ;
		public short levelReward ;
		public byte unlockFunction ;
		public byte unlockFunctionParam ;
		public byte tutorialId ;
		public byte commonSkillLimit ;
		public string nestDesc ;
		public string desc_2 ;
		public string unlockDesc ;
	}
	public static UserLevelUp[] userLevelUps ;
	
	/// <summary>
	/// One row per vipLv. The per-item discount and count columns are fixed fields, so covering
	/// another item number needs a new field plus the matching JSON key. The table loads from the
	/// asset vipGift_Client.
	/// </summary>
	public class UserVIP
	{
		public byte vipLv ;
		public int total;
        public int totalDiamond ;
        public short awardId ;
		public string desc ;
		public byte isOpen ;
		public byte buyStaminaNum ;
		public byte randomShopNum ;
		public byte randomShopOpen ;
		public byte areaShowNum ;
		public byte countryShowNum ;
		public byte worldShowNum ;
		public byte showStaminaCost ;
		public double goldMultiple ;
		public byte staminaRecoverTime ;
		public byte staminaRecoverMax;
		public double dailyTaskRewardMultiple;
		public double nameBoardDiscount;
		public double item_11_Discount;
		public double item_12_Discount;
		public double item_13_Discount;
		public double item_14_Discount;
		public double item_15_Discount;
		public double item_16_Discount;
		public double item_17_Discount;
		public double item_18_Discount ;
		public double item_19_Discount ;
		public double weekCampaignRewardMultiple;
		public byte relifeNum ;
		public byte item_101_Num ;
		public byte item_102_Num ;
		public byte item_111_Num ;
		public byte item_112_Num ;
		public UInt16 weekCardGemPlus ;
	}
	public static UserVIP[] userVIPs ;

	public class ChannelManager
	{
		public string packageName ;
		public string version ;
	}
	public static ChannelManager[] channelmanagers ;

	public class Map
	{
		public byte mapId ;
		public string mapName ;
		public string mapResource ;
	}
	public static Map[] maps ;
	
	/// <summary>
	/// Rows link to Map through mapId and are keyed within a map by levelId. rewardId is an int
	/// here, wider than the short reward ids in other tables.
	/// </summary>
	public class mapLevle
	{
		public byte id ;
		public byte mapId ;
		public byte levelId ;
		public byte questType;
		public byte isAccumulate;
		public int param1 ;
		public int param2 ;
		public int rewardId ;
	}
	public static mapLevle[] mapLevels;
	
	/// <summary>
	/// Each statement parses one asset and assigns one array, in the order written. If any call
	/// throws, for example because an asset is missing, the method stops there. Arrays assigned
	/// earlier already hold new rows, while the later ones keep their previous value, which is null
	/// on the first run.
	/// </summary>
	public static void LoadAll()
	{
		awards = loadSettings<Award>( "award" );
		bagUnlockPrices = loadSettings<BagUnlockPrice>( "bagUnlockPrice" );
		cars = loadSettings<Car>( "car" );
		carLevelUps = loadSettings<CarLevelUp>( "carLevelUp" );
		charStrings = loadSettings<CharString>( "charString" );
		campaignHeads = loadSettings<CampaignHead> ( "campaignHead" );
		campaignType1s = loadSettings <CampaignType1> ( "campaignType1" );
		campaignType2s = loadSettings<CampaignType2> ( "campaignType2" );
		campaignType3s = loadSettings<CampaignType3> ( "campaignType3" );
		campaignType5s = loadSettings<CampaignType5> ( "campaignType5" );
		campaignType6s = loadSettings<CampaignType6> ( "campaignType6" );
		campaignType7s = loadSettings<CampaignType7> ( "campaignType7" );
		campaignType8s = loadSettings<CampaignType8> ( "campaignType8" );
		campaignType9s = loadSettings<CampaignType9> ( "campaignType9" );
		campaignType10s = loadSettings<CampaignType10> ( "campaignType10" );
		cityNames = loadSettings<CityName>( "cityName" );
		clothes = loadSettings<Cloth>( "clothes" );
		clothupdates = loadSettings<ClothUpdate>( "clothUpgrade" );
		coinConfigs = loadSettings<CoinConfig>( "coinConfig" );
		commonSkills = loadSettings<CommonSkill>( "commonSkill" );
		commonSkillUpgradeCosts = loadSettings<CommonSkillUpgradeCost>( "commonSkillUpgradeCost" );
		concertLottery = loadSettings<ConcertLottery>( "concertLottery" );
		concertPrices = loadSettings<ConcertPrice>( "concertPrice" );
		concertRewards = loadSettings<ConcertReward>( "concertReward" );
		concertTypes = loadSettings<ConcertType>( "concertType" );
		conditionEnumDescs = loadSettings<ConditionEnumDesc>( "conditionEnumDesc" );
		// The first single-object loader in the sequence: the energyPlusPotion asset must be one
		// JSON object, and the result is a one-element array.
		energyPlusPotions = loadSetting<EnergyPlusPotion>( "energyPlusPotion" );
		equipments = loadSettings<Equipment>( "equipment" );
		equipmentLotteries = loadSettings<EquipmentLottery>( "equipmentLottery" );
		equipmentSlotUnlocks = loadSettings<EquipmentSlotUnlock>( "equipmentSlotUnlock" );
		equipmentUpgradeCosts = loadSettings<EquipmentUpgradeCost>( "equipmentUpgradeCost" );
		evaluations = loadSettings<Evaluation>( "evaluation" );
		everyDayTasks = loadSettings<EveryDayTask>( "everyDayTask" );
		feverStageDifficultys = loadSetting<FeverStageDifficulty>( "feverStageDifficulty" );
		feverTimePools = loadSetting<FeverTimePool>( "feverTimePool" );
		flowerAwards = loadSettings<FlowerAward>( "flowerAward" );
		giftPops = loadSettings<GiftPop>( "giftPop" );
		groupRules = loadSettings<GroupRule>( "groupRule" );
		initializeUsers = loadSetting<InitializeUser>( "initializeUser" );
		// The asset name starts with a capital letter, unlike its neighbours; the string has to
		// match the asset's file name as written.
		investPlans = loadSettings<InvestPlan>( "InvestPlan" );
		items = loadSettings<Item>( "item" );
		itemScores = loadSettings<ItemScore>( "itemScore" );
		littleRushes = loadSetting<LittleRush>( "littleRush" );
		// The asset name is tip, not a name built from the class, so renaming the class or field
		// leaves the asset it reads unchanged.
		loadingTips = loadSettings<LoadingTip>( "tip" );
		loots = loadSettings<Loot>( "loot" );
		lotteryCosts = loadSettings<LotteryCost>( "lotteryCost" );
		mainTasks = loadSettings<MainTask>( "mainTask" );
		maxEquipmentLevels = loadSettings<MaxEquipmentLevel>( "maxEquipmentLevel" );
		maxPetLevels = loadSetting<MaxPetLevel>( "maxPetLevel" );
		maxRoleLevels = loadSettings<MaxRoleLevel>( "maxRoleLevel" );
		nameCardBattles = loadSettings<NameCardBattle>( "nameCardBattle" );
		paymentTutorialParam = loadSettings<PaymentTutorialParam> ("paymentTutorialParam_Server");
		pets = loadSettings<Pet>( "pet" );
		petLotteries = loadSettings<PetLottery>( "petLottery" );
		petUpgradeCosts = loadSettings<PetUpgradeCost>( "petUpgradeCost" );
		pricePools = loadSettings<PricePool>( "pricePool" );
		propertyEnumDescs = loadSettings<PropertyEnumDesc>( "propertyEnumDesc" );
		provinceNames = loadSettings<ProvinceName>( "provinceName" );
		pushs = loadSettings<Push>( "push" );
		randomBuffs = loadSettings<RandomBuff>( "randomBuff" );
		randomMissions = loadSettings<RandomMission>( "randomMission" );
		randomMissionMultipliers = loadSettings<RandomMissionMultiplier>( "randomMissionMultiplier" );
		randomMissionRatios = loadSetting<RandomMissionRatio>( "randomMissionRatio" );
		randomNames = loadSettings<RandomName>( "randomName" );
		randomShops = loadSettings<RandomShop>( "randomShop" );
		randomShopChances = loadSetting<RandomShopChance>( "randomShopChance" );
		regionNames = loadSettings<RegionName>( "regionName" );
		roles = loadSettings<Role>( "role" );
		// This string names the asset file, not the class, so it must keep the file's exact
		// spelling.
		roleLevelUps = loadSettings<RoleLevelUp>( "roleLeveUp" );
		roleSkills = loadSettings<RoleSkill>( "roleSkill" );
		rushItems = loadSettings<RushItem>( "rushItem" );
		sceneNames = loadSettings<SceneName>( "sceneName" );
		sceneThemes = loadSettings<SceneTheme>( "sceneTheme" );
		serverAddresses = loadSettings<ServerAddress>( "serverAddress" );
		stageDifficultys = loadSettings<StageDifficulty>( "stageDifficulty" );
		staminaPotions = loadSettings<StaminaPotion>( "staminaPotion" );
		statusCodes = loadSettings<StatusCode> ("statusCode");
		stores = loadSettings<Store>( "store" );
		suitcaseGenDistances = loadSetting<SuitcaseGenDistance>( "suitcaseGenDistance" );
		suitcaseLoots = loadSettings<SuitcaseLoot>( "suitcaseLoot" );
		talkingDatas = loadSetting<TalkingData>( "talkingData" );
		tearTags = loadSetting<TearTag>( "tearTag" );
		tearStageBlocks = loadSetting<TearStageBlock>( "tearStageBlock" );
		tutorialTexts = loadSettings<TutorialText>( "tutorialText" );
		userLevelUps = loadSettings<UserLevelUp>( "userLevelUp" );
		// The VIP rows come from the asset vipGift_Client. Changing which asset is read means
		// editing this string, not the class.
		userVIPs = loadSettings<UserVIP>( "vipGift_Client" );
		channelmanagers = loadSettings<ChannelManager>( "channelManager" );
		// mapLevels is assigned before maps; neither load reads the other, so this order has no
		// effect on parsing.
		mapLevels = loadSettings<mapLevle>( "mapLevel" );
		maps = loadSettings<Map>( "mapConfig" );
	}
	
	/// <summary>
	/// Resources.Load takes a path relative to a Resources folder, without an extension, so
	/// Config/tearTag names the text asset tearTag inside a Resources/Config folder. If the asset
	/// is missing or is not a TextAsset, the as-cast yields null and reading text throws a
	/// NullReferenceException. The JSON must be one object; wrapping it gives callers the same
	/// array shape as multi-row tables, with the row at index 0.
	/// </summary>
	static T[] loadSetting<T> ( string config ) 
	{

		var content = Resources.Load ( "Config/"+config ) as TextAsset;
		return new T[] { JsonMapper.ToObject<T>( content.text ) } ;
	}

	/// <summary>
	/// The JSON must be a top-level array. Each element becomes one row, in file order, through
	/// LitJson's name-based field mapping. A missing asset fails the same way as in loadSetting,
	/// with a null content and a throw when reading its text.
	/// </summary>
	static T[] loadSettings<T>( string config )
	{
		var content = Resources.Load( "Config/" + config ) as TextAsset;
		return JsonMapper.ToObject<T[]>( content.text ) ;
	}
}
