/*
 * Holds the game's shared static state: modes, role ids, settings, player inventory, pets,
 * equipment, tasks, cooldowns, VIP data and prices. Other classes read and write these fields
 * directly. Several property setters have side effects. The setting flags persist through
 * PlayerPrefs, vipLevel and vipProgress save the user data, Starcard goes through item 19, and the
 * MainAchivement and ItemCooldown setters update other state.
 */
using UnityEngine;
using System.Collections.Generic;

public class RM_GlobalData : MonoBehaviour
{
	
	#region	Enumerator
	public enum GameModeEnum : int{ 
		NORMAL			 = 0,
		BATTLEMODEx4     = 1,
		BATTLEMODEx2     = 2,
		// the normal (endless) run: classic mode, with nameplate battles on the way (two-way notes for
		// its two buttons, as in the x2 battle), on stage blocks
		CLASSICMODE      = NORMAL,
		BATTLEMODE       = NORMAL,
		BATTLEMODEx1     = NORMAL,
		mine             = NORMAL,
		// the card battle modes RM_GameRequest sends as mode 1 and 2
		GAMEMODE_NamecardBattle_Normal = BATTLEMODEx2,
		GAMEMODE_NamecardBattle_Hard   = BATTLEMODEx4,
	};
	
	public enum RoleName : int{
		WBQ = 2,
		DC  = 1,
		AB  = 3,
		JZG = 4,
		LC  = 5,
		CH  = 6,
	};
	
	// the same role ids under the role pages' names (gift sprites deng, baby, zheng, Lichen,
	// ChenheGift; Daji has no gift: the starting role)
	public enum RoleID : int{
		Nezha   = (int)RoleName.DC,
		Daji    = (int)RoleName.WBQ,
		Santi   = (int)RoleName.AB,
		Donghai = (int)RoleName.JZG,
		Liying  = (int)RoleName.LC,
		Chenhe  = (int)RoleName.CH,
	};
	#endregion
	
	
	#region Methods

	
		
	/// <summary>
	/// Maps role ids 1 to 6 to the sprite name Role_ followed by the id, so 4 gives Role_4. Any
	/// other id gives an empty string.
	/// </summary>
	public static string getRoleName(byte roleId)
	{
		switch((RoleName)roleId)
		{ 
		case RoleName.WBQ :  return "Role_2";
		case RoleName.DC  :  return "Role_1";
		case RoleName.AB  :  return "Role_3";
		case RoleName.JZG :  return "Role_4"; 
		case RoleName.LC  :  return "Role_5"; 
		case RoleName.CH  :  return "Role_6"; 
		default :  return string.Empty;
		}
	}
	
	/// <summary>
	/// Same mapping as getRoleName, but with the Role_S prefix used for role head sprites.
	/// </summary>
	public static string getRoleHeadName(byte roleId)
	{
		switch((RoleName)roleId)
		{ 
		case RoleName.WBQ :  return "Role_S2";
		case RoleName.DC  :  return "Role_S1";
		case RoleName.AB  :  return "Role_S3";
		case RoleName.JZG :  return "Role_S4"; 
		case RoleName.LC  :  return "Role_S5"; 
		case RoleName.CH  :  return "Role_S6"; 
		default :  return string.Empty;
		}
	}
	#endregion 
	
	
	#region properität
	
	public static RM_GlobalData.Car[] myCars = new RM_GlobalData.Car[0];
	public static RM_GlobalData.FriendInfo[] friendsInfo = null;
	public static RM_GlobalData.FriendInfo[] wangzheInfo = null;
	public static short FRIEND_ENERGY_RECOVERY_TIME = 3600;	
	public static short RECOVERY_TIME = 1800;
	public static byte MAX_ENERGY = 10;
	public static byte LOCATION_MAX_TIMER = 15;
	
	/// <summary>
	/// Parallel to groupSpriteName: index n holds group n+1's label and sprite.
	/// </summary>
	public static string[] groupName = new string[]
	{
		"1", "2", "3", "4", "5","6"
	};
	
	public static string[] groupSpriteName = new string[]
	{
		"Group_1", "Group_2", "Group_3", "Group_4","Group_5","Group_6"
	};
	
	public static RM_GlobalData.RoleInfo[] roleInfos = null;
	public static RM_GlobalData.ClothULock[] clothesULock = null;
	/// <summary>
	/// Stored as 1 or 0, and read back as true for any value above 0. The first read with no saved
	/// key writes true and returns it. isSoundOn and isButtonVisible follow the same pattern.
	/// </summary>
	public static bool isMusicOn
	{
		set{
			PlayerPrefs.SetInt("isMusicOn", value?1:0);
		}
		get{
			if( PlayerPrefs.HasKey("isMusicOn") )
			{
				return PlayerPrefs.GetInt("isMusicOn") > 0 ? true: false;	
			}
			else
			{
				isMusicOn = true;
				return true;
			}
		}
	}
	
	public static bool isSoundOn
	{
		set{
			PlayerPrefs.SetInt("isSoundOn", value?1:0);
		}
		get{
			if( PlayerPrefs.HasKey("isSoundOn") )
			{
				return PlayerPrefs.GetInt("isSoundOn") > 0 ? true: false;	
			}
			else
			{
				isSoundOn = true;
				return true;
			}
		}
	}
	
	public static bool isWorkMode
	{
		set{
			PlayerPrefs.SetInt("isWorkMode", value?1:0);
		}
		get{
			if( PlayerPrefs.HasKey("isWorkMode") )
			{
				return PlayerPrefs.GetInt("isWorkMode") > 0 ? true: false;	
			}
			else
			{
				// Unlike the other flags, a missing key defaults to false.
				isWorkMode = false;
				return false;
			}
		}
	}
	
	public static bool isButtonVisible
	{
		set{
			PlayerPrefs.SetInt("isButtonVisible", value?1:0);
		}
		get{
			if( PlayerPrefs.HasKey("isButtonVisible") )
			{
				return PlayerPrefs.GetInt("isButtonVisible") > 0 ? true: false;	
			}
			else
			{
				isButtonVisible = true;
				return true;
			}
		}
	}
		
	
	public static string me = string.Empty;
	public static UILabel meLabel = null;

	public static bool showNotice = true;
	public static bool noticeShowed = false;
	
	public static bool firstLogin = true;
	public static bool alreadyGotRoleList = false;
	
	public static byte jumpPanel = 0;	//store the state of jump;
	public static byte eqpChipLotteryTimes = 0;
	public static byte petChipLotteryTimes = 0;
	
	public static string simOperator = "10";
	public static string macAddress = string.Empty;
	public static string IMEI = string.Empty;
		
	public static byte battleModeTimes = 0;
	public static byte battleModeHardTimes = 0;
	public static bool guestMode = false;
	public static RM_GlobalData.GameModeEnum GAMEMODE = RM_GlobalData.GameModeEnum.NORMAL;
	public static double Distance = 0;
	
	public static int maplevelID = 0;
	
	public static bool isGQmodel = false;
	public static bool GQtaskFailed = false;
	
	public static byte MapId = 1;
	public static byte LevelId = 1;
	
	#endregion
	
	
	#region struct
	
	public struct Skill
	{
		public byte skilId;
		public byte skillLevel;	
	};
	
	public static RM_GlobalData.Skill[] skills;
			
	public struct CompetionList
	{
		public int userId;
		public string roleNickName;
		public int score;
		public byte roleId;
		public byte petId;
		public byte clothId;
		public byte LEVEL;
		public byte vipLevel;
	};
	
	public static CompetionList[] competions;
	
	public struct FriendInfo
	{
		public int id;
		public string name;
		public short time;
		public int score;
		public byte roleId;
		public byte petId;
		public byte clothId;
		public byte level;
		public byte vip;
	};
		
	public static byte groupId;
	public static byte yesterdayRanking;

	public static RM_Activity.campaign[] myActivities;
	public static RM_Activity.campaign brotherGift;
	public static List<RM_Activity.campaign> myCT3s;
	public static bool actTaskFinished = false;
	public static Dictionary<string,string> TutorialPaymentParams;
	
	//宠物数据结构
	public class Pet	{
		public byte petId;
		public string name;
		public byte petLevel;
		public ushort pop;			//人气
		public byte specAttr;
		public float param1;
		public byte attr3;				//额外属性类型
		public double attrValue3;	    //额外属性值
		public double addPerLevel3; 	//每级增加额外属性的值
		public string desc;         	//宠物描述
		public byte quality;    	//宠物品质
		public byte ownerId;     	//实例的拥有者ID
	}
	
	/// <summary>
	/// Keyed by pet id. createItem reads it with the indexer, so an id must be present before its
	/// cell is built.
	/// </summary>
	public static Dictionary<byte,RM_GlobalData.Pet> mypet;
	
	//部件数据结构
	public class Equip{
		public byte templageId;
		public byte equipLevel;
		public System.Guid equipId;
		public byte dressed;
		public byte equipPosition;
	};
	
	public static RM_GlobalData.Equip[] equipments;
	/// <summary>
	/// Indexes equipment by its Guid equipId.
	/// </summary>
	public static Dictionary<System.Guid,RM_GlobalData.Equip> myequipments;
	
    public struct EquipUsed{
		public byte templageId;	
	};
	public static RM_GlobalData.EquipUsed[] myequipused;	
	
	public static byte newEmails;
	public static byte uGetRewardActivity;
	public static byte equipLimit;
		
	//人物数据结构
    public class Car{
    	public byte carId; 		//动态数据部分有的
    	public byte carLevel;	//动态数据部分有的
	    public byte ownerId;	//动态数据部分有的
	}

	 
	public struct ClothULock{
		public byte clothId;	
		public byte clothLevel;	
		public byte clothState;	/*是否解锁*/
	} 

    //人物info
	public struct RoleInfo{	
	    public byte roleId;
	    public byte roleState;
	    public byte clothLevel;
        public byte roleLevel;  
        public byte maxLevel;//人物最大级别
        public byte clothId;     
        public int extraPopulationValue;   
        public byte petId;
        public byte petLevel;
        public byte carId;
        public byte carLevel;
        public RM_GlobalData.Equip[] equipments;
	}
	
    /// <summary>
    /// Tracks one item's cooldown. cooldownTime and endTime are plain longs and are read elsewhere.
    /// </summary>
    public class ItemCooldown{
		public ushort itemId;
		
		public long cooldownTime;
		   
		public long endTime;
		
		public bool isCooling=false;
		
		public bool _IsCooling{
			get {
				return isCooling;
			}
			
			// Every assignment of false grants the item, even when the flag was already false. The
			// grant goes through RM_ItemProperty.addItem with the VIP-adjusted amount. In offline
			// mode it also adds one to the stored amount, clears the saved cooldown time and saves
			// the user data.
			set{
				if(!value){
					RM_ItemProperty.addItem((byte)itemId,RM_VIPAddition.getItemNum((byte)itemId));
				    	if(RM_Common.NetworkManager.OFFLINMODE){
		              		RM_DataManager.GetItem((byte)itemId).amount++;
		              		RM_DataManager.userData.CurrentCoolDownTime[itemId].time=0;
		              		RM_DataManager.Serialize(RM_DataManager.userData);
		            	}
				}

				isCooling=value;
			}
			
		}
	};
				
    
	public static Dictionary<ushort,RM_GlobalData.ItemCooldown> itemCooldownsBegin;
	public static Dictionary<ushort,RM_GlobalData.ItemCooldown> itemCooldowns;
	
	public static int GAMESTARTTIME_SERVER;
	public static int GAMESTARTTIME_CLIENT;

	public class MainAchivement {	
		
		private ushort _id;
		/// <summary>
		/// Setting the id looks up the main-task config. Quest type 26 assigns
		/// TaskTool.checkMainAchivement to maintaskDiamond, and type 25 assigns it to maintaskCoin.
		/// </summary>
		public ushort id { 
			get{
				return _id;
			}
			set{
				_id = value;
				if(TaskTool.getMainTaskConfig((short)_id).questType == 26 ){
					
					RM_Common.UserProperty.maintaskDiamond = TaskTool.checkMainAchivement ;

				}else if(TaskTool.getMainTaskConfig((short)_id).questType == 25 ){
				 
					RM_Common.UserProperty.maintaskCoin = TaskTool.checkMainAchivement ;
				}
				
			}
		}	
 
		private uint _process;
		public uint process { 
			get{
				return _process;
			}
			set{
				_process = value;
				// Uses _id, so id must be set before process. For quest type 23, the progress
				// value is copied into Popularity.
				if(TaskTool.getMainTaskConfig((short)_id).questType == 23 ){
					RM_GlobalData.Popularity = value;
				}
			}
		}	
		
		public bool isFinished;
	}		
	
	public static List<RM_GlobalData.MainAchivement> myMainAchivements;
			
	public class Task{	
		public byte taskId;
		public byte taskStep;
		public uint taskCourse;//current process in single step;
	};
			
	public static RM_GlobalData.Task myTask;
	
	
	
    private static  uint _popluarity = 0;
    public static uint Popularity {
        set{
            _popluarity = value;
        }
        get{
            return _popluarity;
        }
    }
	public static uint additionPop;
	
	/// <summary>
	/// Proxies item 19's count.
	/// </summary>
	public static byte Starcard {
		set{
			RM_ItemProperty.GetItem(19).itemCount = value ;
		}
		get{
			// Reading truncates the count to a byte, so 300 reads as 44.
			return (byte)RM_ItemProperty.GetItem(19).itemCount;
		}
	}
	
	
	public static ushort tutorialState = 0;
	public static byte randomBoxBuff	= 0;	
	public static int randomchance = 0;
	public static byte Sharenum	= 0;						
	
	public static uint	highestScore = 0;
	public static uint	preHighScore = 0;
	public static byte	preGroup = 0;  
		
	private static byte _vipLevel = 0;
	/// <summary>
	/// Each assignment also writes the level into the user data and serializes it.
	/// </summary>
	public static byte vipLevel {
		set{
			_vipLevel = value;
			RM_DataManager.userData.VipLevel = _vipLevel;
			RM_DataManager.Serialize(RM_DataManager.userData);
		}
		get{
			return _vipLevel;	
		}
	}
	
	private static int _vipProgress = 0;
	public static int vipProgress {
		set{
			_vipProgress = value;
			// The progress is saved as a ushort, so values above 65535 wrap; for example, 70000 is
			// stored as 4464.
			RM_DataManager.userData.Payment.progress = (ushort)_vipProgress;
			RM_DataManager.Serialize(RM_DataManager.userData);
		}
		get{
			return _vipProgress;	
		}		
	}	
	
	public static byte randomShopNum = 0;
	public static byte buyStaminaNum = 0;
	public static ushort weekCardResidue = 0;
	public static byte weekCardGot = 0;
	public static bool buyWeekCard = false;
	
	public class GoodsPrice{
		public string GoodsName;
		public string GoodsInfo;
		public ushort GoodsPriceRMB;
		public Dictionary<string,string> ProductPayPoint;
	}
	
	public static GoodsPrice[] goodsPrices;
    #endregion	
}
