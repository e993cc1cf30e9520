/*
 * Keeps the player's profile in static fields and saves it with BinaryFormatter to one file under
 * Application.persistentDataPath. CheckData must run first: it sets the file path, then either
 * loads the file through Deserialize or builds a new profile through Init, InitData and
 * NewStarStoreList. Serialize and Deserialize share a Hashtable keyed by field name, and
 * SaveDataBinder limits which types the file may name. The other static methods read and change
 * the shared userData in memory: they spend currencies, grant awards, roll shop goods and concert
 * rewards, and sum a role's bonuses. Of these, only Init and CheckDateTime write the file
 * themselves, and several reseed the global UnityEngine.Random from time stamps.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public class RM_DataManager {
	
	/// <summary>
	/// Optional completion hook. Every method that takes one invokes it synchronously before
	/// returning, and skips it when null.
	/// </summary>
	public delegate void Callback();
		
	/// <summary>
	/// The live profile that every other method reads and changes. It is null until CheckData
	/// finishes, and changes stay in memory until something calls Serialize.
	/// </summary>
	public static UserData userData;
	/// <summary>
	/// Per-session state. CheckData replaces it with an empty order map on each call, and Serialize
	/// never writes it.
	/// </summary>
	public static TempData tempData;
		
	/// <summary>
	/// Output buffer for SplitAwards, which only appends to it. Callers reset it to an empty array
	/// before each call and take the reference afterwards, as InitCampaigns does for every detail.
	/// </summary>
	public static ActAwardData[] actAwards;
	/// <summary>
	/// When a caller sets this to an array, NewEquipment also appends each new item to it. While it
	/// is null, nothing is collected.
	/// </summary>
	public static EquipmentData[] tempEquipments;
		
	/// <summary>
	/// Stays empty until CheckData sets it, so Serialize and Deserialize only reach the right file
	/// after CheckData has run.
	/// </summary>
	private static string path = string.Empty;
		
	/// <summary>
	/// Entry point at startup. It fixes the save path, resets tempData, then loads the existing
	/// profile or creates one, and calls the callback exactly once on every path that does not
	/// throw.
	/// </summary>
	public static void CheckData(Callback callback = null) {
		path = Application.persistentDataPath + "/DataFile.dat";
		tempData = new TempData();
		tempData.order = new Dictionary<string, string>();
		
		if(!File.Exists(path)) {
			Debug.Log ("false");
			// Init receives the callback and calls it itself, so this branch must not call it a
			// second time.
			Init(callback);
		} else {
			// Any exception while decoding, other than an I/O error, counts as a corrupt or outdated
			// save, not only SerializationException. A missing key gives a null unboxed to a value
			// type and a wrong stored type gives InvalidCastException. Either way the file is
			// deleted and a new profile is written.
			try {	
				Deserialize();
			} catch(IOException) {
				// An I/O failure, including the file vanishing between the Exists check and the
				// open, is passed up instead of being treated as a broken save, so the file is not
				// deleted.
				throw;
			} catch(Exception) {
				File.Delete(path);
				// Called without the callback, because the call just below runs after both
				// outcomes and would otherwise fire twice.
				Init();
			}
			if(callback != null) {
				callback();
			}
		}
			
	}
	
	/// <summary>
	/// Order matters: NewStarStoreList writes into userData, so userData must be assigned before it
	/// runs, and Serialize comes before the callback so the stock is saved.
	/// </summary>
	public static void Init(Callback callback = null) {
		userData = InitData();
		
		NewStarStoreList();
		
		Serialize(userData);
		
		if(callback != null) {
			callback();
		}
	}
	
	/// <summary>
	/// Builds a default profile without touching userData or the file. It reads several RM_Config
	/// tables, so config must be loaded first. StarStoreList is left unset here; Init fills it by
	/// calling NewStarStoreList afterwards.
	/// </summary>
	public static UserData InitData(Callback callback = null) {
		UserData data = new UserData();
		
		data.UserId = 0; 
		data.OfflineState = 0;
		data.ChunGeBiCost = 0;
		data.VipLevel = 0;
		data.UserExp = 0;
		data.UserLevel = 1;
		data.Energy = (byte)RM_Config.initializeUsers[0].energy;
		data.EnergyCooldownTime = 0;
		data.Coin = 0;
		data.Diamond = 0;
		data.ContinueDay = 0;
		data.ContinueDaySaved = 1;
		data.DailyTaskStep = 6;
		// GetDailyTaskId reseeds the shared UnityEngine.Random from the current time stamp as a
		// side effect.
		data.DailyTaskId = GetDailyTaskId();
		data.DailyTaskProgress = 0;
		data.RelayRoleId = 0;
		// Must match the id of the single RoleList entry built below (2), since GetRole finds
		// roles by id and returns a blank role otherwise.
		data.CurrentRoleId = 2;
		data.CurrentRoleClothLevel = 1;
		data.CurrentRoleLevel = 1;
		data.CurrentRoleMaxLevel = 50;
		data.CurrentRoleClothId = 0;
		data.CurrentRoleExtraPop = 0;
		data.CurrentPetId = 0;
		data.CurrentPetLevel = 0;
		data.CurrentCarId = 0;
		data.CurrentCarLevel = 0;
		EquipmentData[] currentRoleEquipment = new EquipmentData[0];
		data.CurrentRoleEquipment= currentRoleEquipment;
		data.TutorialState = 255;
		
		// Four cooldown slots are keyed 101, 102, 111 and 112, each starting at zero. Consumption
		// indexes these keys directly, so all four must exist.
		data.CurrentCoolDownTime = new Dictionary<ushort, CoolDownTimeData>();
		
		CoolDownTimeData cdData = new CoolDownTimeData();
		cdData.id = 101;
		cdData.time = 0;
		data.CurrentCoolDownTime.Add(101, cdData);
		
		cdData = new CoolDownTimeData();
		cdData.id = 102;
		cdData.time = 0;
		data.CurrentCoolDownTime.Add(102, cdData);
		
		cdData = new CoolDownTimeData();
		cdData.id = 111;
		cdData.time = 0;
		data.CurrentCoolDownTime.Add(111, cdData);
		
		cdData = new CoolDownTimeData();
		cdData.id = 112;
		cdData.time = 0;
		data.CurrentCoolDownTime.Add(112, cdData);
		
		data.BagLimit = 15;
		PetData[] pets = new PetData[0];
		data.Pets = pets;
		EquipmentData[] equipments = new EquipmentData[0];
		data.Equipments = equipments;
		ItemData[] items = new ItemData[0];
		data.Items = items;
		EquipmentData[] ownedEquipments = new EquipmentData[0];
		data.OwnedEquipments = ownedEquipments;
		data.Campaigns = InitCampaigns();
		data.HighestScore = 0;
		OpenRoleData[] openRoles = new OpenRoleData[0];
		int roleRecordIndex = 0;
		// Every configured role except ids 0 and 255 gets an entry with lockState 0, except role
		// 2, which gets 1. Example: config ids 0, 1, 2, 3 give entries 1 (0), 2 (1), 3 (0).
		for(int i = 0; i < RM_Config.roles.Length; i++) {
			if(RM_Config.roles[i].id!=0 && RM_Config.roles[i].id!=255) {
				// Growing by one per kept role keeps the array length equal to the number of roles
				// recorded.
				Array.Resize(ref openRoles, roleRecordIndex+1);
				openRoles[roleRecordIndex] = new OpenRoleData();
				openRoles[roleRecordIndex].id=RM_Config.roles[i].id;
				openRoles[roleRecordIndex].lockState = 0;
				if(openRoles[roleRecordIndex].id == 2) {
					openRoles[roleRecordIndex].lockState = 1;
				}
				
				roleRecordIndex++;
			}
		}
		data.OpenRoles= openRoles;
		LockedClothData[] lockedClothes = new LockedClothData[0];
		data.LockedClothes= lockedClothes;
		data.StarStoreRefreshTime = 0;
		data.BuyStaminaTimes = 0;
		data.WeekCardDays = 0;
		data.WeekCardRecived = 0;
		MainTaskData[] mainTasks = new MainTaskData[0];
		data.MainTasks= mainTasks;
		data.EquipChipLotteryTimes= 0;
		data.PetChipLotteryTimes= 0;
		PaymentTutorialParamData[] paymentTutorialParams = new PaymentTutorialParamData[0];
		// Copied straight from config. Deserialize rebuilds the same array from config on every
		// load instead of reading it back, since Serialize does not store it.
		foreach(RM_Config.PaymentTutorialParam config in RM_Config.paymentTutorialParam) {
			Array.Resize(ref paymentTutorialParams, paymentTutorialParams.Length+1);
			paymentTutorialParams[paymentTutorialParams.Length-1] = new PaymentTutorialParamData();
			paymentTutorialParams[paymentTutorialParams.Length-1].id = config.id;
			paymentTutorialParams[paymentTutorialParams.Length-1].value = config.value;
		}
		data.PaymentTutorialParam = paymentTutorialParams;
		data.CardModeLeftTime = 3;
		
		data.Cars = new CarData[0];
		// The starting roster holds only role 2, at level 1 with a cap of 50. It mirrors the
		// Current* fields set above.
		RoleData[] roleList = new RoleData[1];
		RoleData role= new RoleData();
		role.clothId = 0;
		role.clothLevel = 1;
		EquipmentData[] roleEquipments= new EquipmentData[0];
		role.equipments = roleEquipments;
		role.extraPop = 0;
		role.id = 2;
		role.level = 1;
		role.maxLevel = 50;
		role.petId = 0;
		role.petLevel = 0;
		role.carId = 0;
		role.carLevel = 0;
		roleList[0] = role;
		data.RoleList = roleList;
		PaymentData payment = new PaymentData();
		payment.progress = 0;
		payment.recivedState = 0;
		data.Payment = payment;
		data.NickName = "Player";
		// TotalPop starts at the popularity that RM_RoleProperty reports for role 2 at level 1.
		data.TotalPop = RM_RoleProperty.getRoleLevelUp(2, 1).popularity;
		data.AreaTimes = 0;
		data.CountryTimes = 0;
		data.WorldTimes = 0;
		
		data.MapId = 1;
		data.LevelId = 1;
		// Local date without a time part. CheckDateTime compares today's date against it to decide
		// whether the daily reset runs.
		data.LastLoginTime = DateTime.Today;
		// MinValue marks the energy timer as stopped; GetTimeChanged returns 0 while it holds.
		data.EnergyCoolTime = DateTime.MinValue;
		data.LotteryCoolTime = new Dictionary<ushort, DateTime>();
		// The four lottery clocks start at the current UTC time, so GetTimeChangedForLottery
		// begins counting from profile creation.
		data.LotteryCoolTime.Add(101, DateTime.UtcNow);
		data.LotteryCoolTime.Add(102, DateTime.UtcNow);
		data.LotteryCoolTime.Add(111, DateTime.UtcNow);
		data.LotteryCoolTime.Add(112, DateTime.UtcNow);
		data.CoinCost = 0;
		data.DiamondCost = 0;
		data.RMBCost = 0;
		data.TotalDays = 1;
		data.PaymentTimes = 0;
		// MinValue means no daily-task streak has been recorded yet.
		data.DailyTaskContinueDays = DateTime.MinValue;
		data.DailyTaskContinueTimes = 0;
		data.FirstPaymentParam = 0;
		data.OffLineOrders = new OffLineOrder[0];
		
		if(callback != null) {
			callback();
		}
		
		return data;

	}
	
	/// <summary>
	/// Copies each saved UserData field into a Hashtable under its field name and writes it to
	/// path. Keys must match those Deserialize reads exactly, so a new field is only kept once both
	/// methods handle it. PaymentTutorialParam is the one UserData field left out.
	/// </summary>
	public static void Serialize(UserData userData) {
		Hashtable obj = new Hashtable();
		// Values go in boxed with their declared types (uint, byte, ushort and so on). Deserialize
		// unboxes to those same types, so changing a field's type makes older saves fail to load,
		// and CheckData then replaces them.
		obj.Add("UserId", userData.UserId);
		obj.Add("OfflineState", userData.OfflineState);
		obj.Add("ChunGeBiCost", userData.ChunGeBiCost);
		obj.Add("VipLevel", userData.VipLevel);
		obj.Add("UserExp", userData.UserExp);
		obj.Add("UserLevel", userData.UserLevel);
		obj.Add("Energy", userData.Energy);
		obj.Add("EnergyCooldownTime", userData.EnergyCooldownTime);
		obj.Add("Coin", userData.Coin);
		obj.Add("Diamond", userData.Diamond);
		obj.Add("ContinueDay", userData.ContinueDay);
		obj.Add("ContinueDaySaved", userData.ContinueDaySaved);
		obj.Add("DailyTaskStep", userData.DailyTaskStep);
		obj.Add("DailyTaskId", userData.DailyTaskId);
		obj.Add("DailyTaskProgress", userData.DailyTaskProgress);
		obj.Add("RelayRoleId", userData.RelayRoleId);
		obj.Add("CurrentRoleId", userData.CurrentRoleId);
		obj.Add("CurrentRoleClothLevel", userData.CurrentRoleClothLevel);
		obj.Add("CurrentRoleLevel", userData.CurrentRoleLevel);
		obj.Add("CurrentRoleMaxLevel", userData.CurrentRoleMaxLevel);
		obj.Add("CurrentRoleClothId", userData.CurrentRoleClothId);
		obj.Add("CurrentRoleExtraPop", userData.CurrentRoleExtraPop);
		obj.Add("CurrentPetId", userData.CurrentPetId);
		obj.Add("CurrentPetLevel", userData.CurrentPetLevel);
		obj.Add("CurrentCarId", userData.CurrentCarId);
		obj.Add("CurrentCarLevel", userData.CurrentCarLevel);
		obj.Add("CurrentRoleEquipment", userData.CurrentRoleEquipment);
		obj.Add("TutorialState", userData.TutorialState);
		obj.Add("CurrentCoolDownTime", userData.CurrentCoolDownTime);
		obj.Add("BagLimit", userData.BagLimit);
		obj.Add("Pets", userData.Pets);
		obj.Add("Equipments", userData.Equipments);
		obj.Add("Items", userData.Items);
		obj.Add("OwnedEquipments", userData.OwnedEquipments);
		obj.Add("Campaigns", userData.Campaigns);
		obj.Add("HighestScore", userData.HighestScore);
		obj.Add("OpenRoles", userData.OpenRoles);
		obj.Add("LockedClothes", userData.LockedClothes);
		obj.Add("StarStoreRefreshTime", userData.StarStoreRefreshTime);
		obj.Add("BuyStaminaTimes", userData.BuyStaminaTimes);
		obj.Add("WeekCardDays", userData.WeekCardDays);
		obj.Add("WeekCardRecived", userData.WeekCardRecived);
		obj.Add("MainTasks", userData.MainTasks);
		obj.Add("EquipChipLotteryTimes", userData.EquipChipLotteryTimes);
		obj.Add("PetChipLotteryTimes", userData.PetChipLotteryTimes);
		obj.Add("CardModeLeftTime", userData.CardModeLeftTime);
		obj.Add("Cars", userData.Cars);
		obj.Add("RoleList", userData.RoleList);
		obj.Add("Payment", userData.Payment);
		obj.Add("NickName", userData.NickName);
		// The key is spelled "Totalpop", unlike the field. Deserialize reads the same spelling, so
		// both must change together.
		obj.Add("Totalpop", userData.TotalPop);
		obj.Add("AreaTimes", userData.AreaTimes);
		obj.Add("CountryTimes", userData.CountryTimes);
		obj.Add("WorldTimes", userData.WorldTimes);
		obj.Add("StarStoreList", userData.StarStoreList);
		obj.Add("MapId", userData.MapId);
		obj.Add("LevelId", userData.LevelId);
		obj.Add("LastLoginTime", userData.LastLoginTime);
		obj.Add("EnergyCoolTime", userData.EnergyCoolTime);
		obj.Add("LotteryCoolTime", userData.LotteryCoolTime);
		obj.Add("CoinCost", userData.CoinCost);
		obj.Add("DiamondCost", userData.DiamondCost);
		obj.Add("RMBCost", userData.RMBCost);
		obj.Add("TotalDays", userData.TotalDays);
		obj.Add("PaymentTimes", userData.PaymentTimes);
		obj.Add("DailyTaskContinueDays", userData.DailyTaskContinueDays);
		obj.Add("DailyTaskContinueTimes", userData.DailyTaskContinueTimes);
		obj.Add("FirstPaymentParam", userData.FirstPaymentParam);
		obj.Add("OffLineOrders", userData.OffLineOrders);
		
		// FileMode.Create makes the file, or truncates an existing one before writing.
		FileStream fs = new FileStream(path, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
					
		// Only serialization errors are logged. Every exception still propagates, and the finally
		// block closes the stream either way.
		try { 
			binaryFormatter.Serialize(fs, obj); 
		} catch (SerializationException e) { 
			Debug.Log("Failed to serialize. Reason: " + e.Message); 
			throw; 
		} finally { 
			fs.Close(); 
		}
	}
	
	/// <summary>
	/// Reads the Hashtable back and copies each key into a new UserData. userData is assigned only
	/// after every field has been read, so a failure part way through leaves the previous profile
	/// unchanged.
	/// </summary>
	public static void Deserialize(Callback callback = null) {
		Hashtable obj = null;
		// FileMode.Open throws FileNotFoundException, an IOException, if the file is missing;
		// CheckData passes that on.
		FileStream fs = new FileStream(path, FileMode.Open);
		
		try { 
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// Every type named in the stream goes through SaveDataBinder.BindToType. Any type
			// outside its allowed set throws SerializationException before an object is built.
			binaryFormatter.Binder = new SaveDataBinder();
			// The root must be the Hashtable that Serialize writes; any other root object throws
			// InvalidCastException at this cast.
			obj = (Hashtable)binaryFormatter.Deserialize(fs); 
		} 
		catch (SerializationException e) { 
			Debug.Log("Failed to deserialize. Reason: " + e.Message); 
			throw; 
		} finally { 
			fs.Close(); 
		}
		
		
		UserData data = new UserData();
		
		data.UserId = (uint)obj["UserId"];
		data.OfflineState = (uint)obj["OfflineState"];
		data.ChunGeBiCost = (uint)obj["ChunGeBiCost"];
		data.VipLevel = (byte)obj["VipLevel"];
		data.UserExp = (uint)obj["UserExp"];
		data.UserLevel = (byte)obj["UserLevel"];
		data.Energy = (byte)obj["Energy"];
		data.EnergyCooldownTime = (ushort)obj["EnergyCooldownTime"];
		data.Coin = (uint)obj["Coin"];
		data.Diamond = (uint)obj["Diamond"];
		data.ContinueDay = (byte)obj["ContinueDay"];
		data.ContinueDaySaved = (byte)obj["ContinueDaySaved"];
		data.DailyTaskStep = (byte)obj["DailyTaskStep"];
		data.DailyTaskId = (byte)obj["DailyTaskId"];
		data.DailyTaskProgress = (uint)obj["DailyTaskProgress"];
		data.RelayRoleId = (byte)obj["RelayRoleId"];
		data.CurrentRoleId = (byte)obj["CurrentRoleId"];
		data.CurrentRoleClothLevel = (byte)obj["CurrentRoleClothLevel"];
		data.CurrentRoleLevel = (byte)obj["CurrentRoleLevel"];
		data.CurrentRoleMaxLevel = (byte)obj["CurrentRoleMaxLevel"];
		data.CurrentRoleClothId = (byte)obj["CurrentRoleClothId"];
		data.CurrentRoleExtraPop = (uint)obj["CurrentRoleExtraPop"];
		data.CurrentPetId = (byte)obj["CurrentPetId"];
		data.CurrentPetLevel = (byte)obj["CurrentPetLevel"];
		data.CurrentCarId = (byte)obj["CurrentCarId"];
		data.CurrentCarLevel = (byte)obj["CurrentCarLevel"];
		data.CurrentRoleEquipment = (EquipmentData[])obj["CurrentRoleEquipment"];
		data.TutorialState = (ushort)obj["TutorialState"];
		data.CurrentCoolDownTime = (Dictionary<ushort, CoolDownTimeData>)obj["CurrentCoolDownTime"];
		data.BagLimit = (byte)obj["BagLimit"];
		data.Pets = (PetData[])obj["Pets"];
		data.Equipments = (EquipmentData[])obj["Equipments"];
		data.Items = (ItemData[])obj["Items"];
		data.OwnedEquipments = (EquipmentData[])obj["OwnedEquipments"];
		data.Campaigns = (Dictionary<byte, CampaignData>)obj["Campaigns"];
		data.HighestScore = (uint)obj["HighestScore"];
		data.OpenRoles = (OpenRoleData[])obj["OpenRoles"];
		data.LockedClothes = (LockedClothData[])obj["LockedClothes"];
		data.StarStoreRefreshTime = (byte)obj["StarStoreRefreshTime"];
		data.BuyStaminaTimes = (byte)obj["BuyStaminaTimes"];
		data.WeekCardDays = (byte)obj["WeekCardDays"];
		data.WeekCardRecived = (byte)obj["WeekCardRecived"];
		data.MainTasks = (MainTaskData[])obj["MainTasks"];
		data.EquipChipLotteryTimes = (byte)obj["EquipChipLotteryTimes"];
		data.PetChipLotteryTimes = (byte)obj["PetChipLotteryTimes"];
		// Rebuilt from the current config on each load, so config changes reach existing saves.
		PaymentTutorialParamData[] paymentTutorialParams = new PaymentTutorialParamData[0];
		foreach(RM_Config.PaymentTutorialParam config in RM_Config.paymentTutorialParam) {
			Array.Resize(ref paymentTutorialParams, paymentTutorialParams.Length+1);
			paymentTutorialParams[paymentTutorialParams.Length-1] = new PaymentTutorialParamData();
			paymentTutorialParams[paymentTutorialParams.Length-1].id = config.id;
			paymentTutorialParams[paymentTutorialParams.Length-1].value = config.value;
		}
		data.PaymentTutorialParam = paymentTutorialParams;
		data.CardModeLeftTime = (byte)obj["CardModeLeftTime"];
		data.Cars = (CarData[])obj["Cars"];
		data.RoleList = (RoleData[])obj["RoleList"];
		data.Payment = (PaymentData)obj["Payment"];
		data.NickName = (string)obj["NickName"];
		data.TotalPop = (uint)obj["Totalpop"];
		data.AreaTimes = (byte)obj["AreaTimes"];
		data.CountryTimes = (byte)obj["CountryTimes"];
		data.WorldTimes = (byte)obj["WorldTimes"];
		data.StarStoreList = (StarStoreGoods[])obj["StarStoreList"];
		data.MapId = (byte)obj["MapId"];
		data.LevelId = (byte)obj["LevelId"];
		data.LastLoginTime = (DateTime)obj["LastLoginTime"];
		data.EnergyCoolTime = (DateTime)obj["EnergyCoolTime"];
		data.LotteryCoolTime = (Dictionary<ushort, DateTime>)obj["LotteryCoolTime"];
		data.CoinCost = (uint)obj["CoinCost"];
		data.DiamondCost = (uint)obj["DiamondCost"];
		data.RMBCost = (uint)obj["RMBCost"];
		data.TotalDays = (uint)obj["TotalDays"];
		data.PaymentTimes = (uint)obj["PaymentTimes"];
		data.DailyTaskContinueDays = (DateTime)obj["DailyTaskContinueDays"];
		data.DailyTaskContinueTimes = (uint)obj["DailyTaskContinueTimes"];
		data.FirstPaymentParam = (byte)obj["FirstPaymentParam"];
		data.OffLineOrders = (OffLineOrder[])obj["OffLineOrders"];
		
		userData = data;
		
		if(callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Runs the daily reset when the local date is later than the stored login date, then always
	/// stamps today and saves. A second call on the same day only saves again. A date earlier than
	/// the stored one fails the strictly-greater test and skips the reset. Needs userData loaded.
	/// </summary>
	public static void CheckDateTime() {
		if(DateTime.Today > userData.LastLoginTime.Date) {
			//Refresh Week Card
			userData.WeekCardRecived = 0;
			
			//Refresh Buy Stamina Times Per Day
			userData.BuyStaminaTimes = 0;
			
			//Refresh Star Store
			userData.StarStoreRefreshTime = 0;
			userData.CardModeLeftTime = 3;
			
			userData.AreaTimes = 0;
			userData.CountryTimes = 0;
			userData.WorldTimes = 0;
			
			// Replaces the whole shop with new random goods and clears all purchase flags. It also
			// reseeds the shared UnityEngine.Random.
			NewStarStoreList();
			
			//New Daily Task
			userData.DailyTaskId = GetDailyTaskId();
			userData.DailyTaskProgress = 0;
			// The step goes back to 1 here, while a new profile from InitData starts at 6.
			userData.DailyTaskStep = 1;
			
			//Check ContinueDay
			if(userData.ContinueDaySaved<7) {
				userData.ContinueDaySaved++;
			}
			else {
				userData.ContinueDaySaved=1;
			}
			userData.ContinueDay = userData.ContinueDaySaved;
			userData.TotalDays++;
			
			userData.FirstPaymentParam = 0;
			
			// The streak is cleared when more than one whole day has passed since
			// DailyTaskContinueDays, measured on UTC dates. Example: last streak date two days
			// back gives 2 > 1 and resets; yesterday gives 1 and keeps it.
			if((DateTime.UtcNow.Date - userData.DailyTaskContinueDays.Date).TotalDays > 1) {
				userData.DailyTaskContinueDays = DateTime.MinValue;
				userData.DailyTaskContinueTimes = 0;
			}
		}
		
		// Runs whether or not the reset happened, so the saved date always moves forward to today.
		userData.LastLoginTime = DateTime.Today;
		Serialize(userData);
	}
	
	/// <summary>
	/// Spending from a full bar starts the recovery clock at now; later spends only add to
	/// EnergyCooldownTime. Example: a recover time of 5 and amount 2 add 5 * 2 * 60 = 600. Energy
	/// is a byte, so callers keep amount no greater than Energy.
	/// </summary>
	public static void ReduceEnergy(byte amount) {
		if(userData.Energy == RM_VIPAddition.getStaminaRecoverMax()) {
			userData.EnergyCoolTime = DateTime.UtcNow;
		}
		userData.EnergyCooldownTime += (ushort)(RM_VIPAddition.getStaminaRecoverTime() * amount * 60);
		userData.Energy -= amount;
	}
	
	/// <summary>
	/// Builds an order number from the millisecond time stamp plus a random suffix; Random.Range
	/// with int bounds excludes its maximum, so the suffix runs 100 to 998. When sim is 2, eight
	/// zeros are appended. A 13-digit stamp gives a 16-character id, or 24 with sim 2. Seeding the
	/// shared UnityEngine.Random here also changes later draws elsewhere.
	/// </summary>
	public static string CreateOrder(byte sim) {
		long t = GetMillisecondsTimeStamp();
		UnityEngine.Random.seed=(int)t;
		
		string order = t.ToString() + UnityEngine.Random.Range(100,999).ToString();
		if(sim==2) {
			order+="00000000";
		}
		
		return order;
	}
	
	public static long GetMillisecondsTimeStamp() {
        // Milliseconds since the Unix epoch, taken from UTC now and rounded by Convert.ToInt64.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
    }
	
	/// <summary>
	/// Seconds elapsed since EnergyCoolTime, or 0 while it is MinValue, which means no recovery is
	/// running. Both times are measured from the same epoch, so the result is UtcNow minus
	/// EnergyCoolTime, rounded to a whole second.
	/// </summary>
	public static long GetTimeChanged() {
		TimeSpan diffTime = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		if(userData.EnergyCoolTime!=DateTime.MinValue) {
			TimeSpan lastTime = userData.EnergyCoolTime - new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return Convert.ToInt64(diffTime.TotalSeconds - lastTime.TotalSeconds);
		}
		return 0;
	}
	
	/// <summary>
	/// Elapsed seconds for each of the four lottery clocks, keyed like LotteryCoolTime. All four
	/// keys must exist there, or the indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<ushort, long> GetTimeChangedForLottery() {
		Dictionary<ushort, long> diff = new Dictionary<ushort, long>();
		TimeSpan diffTime = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan lastTime = userData.LotteryCoolTime[101] - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		diff.Add(101, Convert.ToInt64(diffTime.TotalSeconds - lastTime.TotalSeconds));
		
		lastTime = userData.LotteryCoolTime[102] - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		diff.Add(102, Convert.ToInt64(diffTime.TotalSeconds - lastTime.TotalSeconds));
		
		lastTime = userData.LotteryCoolTime[111] - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		diff.Add(111, Convert.ToInt64(diffTime.TotalSeconds - lastTime.TotalSeconds));
		
		lastTime = userData.LotteryCoolTime[112] - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		diff.Add(112, Convert.ToInt64(diffTime.TotalSeconds - lastTime.TotalSeconds));
		
		return diff;
	}
	
	/// <summary>
	/// Cost type 1 spends coins, 2 spends diamonds, 3 does nothing, and anything above 3 is an item
	/// id. Balances stop at zero, but CoinCost and DiamondCost grow by the full cost. Example: Coin
	/// 50 and cost 80 give Coin 0 and CoinCost + 80.
	/// </summary>
	public static void Consumption(byte costType, uint cost) {
		switch(costType) {
		case 1:
			if(userData.Coin >= cost) {
				userData.Coin -= cost;
			} else {
				userData.Coin = 0;
			}
			userData.CoinCost+=cost;
			break;
		case 2:
			if(userData.Diamond >=cost) {
				userData.Diamond -= cost;
			} else {
				userData.Diamond = 0;
			}
			userData.DiamondCost+=cost;
			break;
		}
		
		if(costType > 3) {
			// GetItem appends a zero entry when the item is absent, so charging an item the player
			// lacks leaves an entry at 0. Each later GetItem call returns that same object.
			if(GetItem(costType).amount >= cost) {
				GetItem(costType).amount -= cost;
			} else {
				GetItem(costType).amount = 0;
			}
			
			// A cooldown starts only when its time is 0, so a running cooldown is not restarted.
			// Its length comes from the first initializeUsers row's field named itemCoolDown_ plus
			// the id, read by reflection; that field must exist and hold a uint, or the cast
			// throws.
			if(costType == 101 || costType == 102 || costType == 111 || costType == 112) {
				if(userData.CurrentCoolDownTime[costType].time == 0) {
					userData.CurrentCoolDownTime[costType].time = ((uint)RM_Config.initializeUsers[0].GetType().GetField("itemCoolDown_"+costType).GetValue(RM_Config.initializeUsers[0]));
					userData.LotteryCoolTime[costType] = DateTime.UtcNow;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the live ItemData for an id. When none exists, it appends a zero-amount entry, so
	/// even a lookup adds to Items. ItemData is a class, so changes to amount on the result go
	/// straight into userData.
	/// </summary>
	public static ItemData GetItem(byte itemId) {
		for(int i=0; i<userData.Items.Length; i++) {
			if(userData.Items[i].id == itemId) {
				return userData.Items[i];
			}
		}
		
		ItemData newItem = new ItemData();
		newItem.id = itemId;
		newItem.amount = 0;
		Array.Resize(ref userData.Items, userData.Items.Length+1);
		userData.Items[userData.Items.Length-1] = newItem;
		
		return newItem;
	}
	
	/// <summary>
	/// When the id is absent, it returns a new RoleData that is not in RoleList, with id and level
	/// 0. Changes to that object are not kept.
	/// </summary>
	public static RoleData GetRole(byte roleId) {
		
		for(int i=0; i<userData.RoleList.Length; i++) {
			if(userData.RoleList[i].id == roleId) {
				return userData.RoleList[i];
			}
		}
		
		return new RoleData();
	}
	
	/// <summary>
	/// Matches by Guid, the only per-copy identity an equipment has. Returns null when the id is
	/// absent.
	/// </summary>
	public static EquipmentData GetEquipment(Guid guid) {
		for(int i=0; i<userData.Equipments.Length; i++) {
			if(userData.Equipments[i].guid == guid) {
				return userData.Equipments[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the owned car with this id, or null when there is none.
	/// </summary>
	public static CarData GetCar(byte id) {
		for(int i=0; i<userData.Cars.Length; i++) {
			if(userData.Cars[i].id == id) {
				return userData.Cars[i];
			}
		}
		
		return null;
	}
		
	/// <summary>
	/// Returns the owned pet with this id, or null when there is none.
	/// </summary>
	public static PetData GetPet(byte id) {
		for(int i=0; i<userData.Pets.Length; i++) {
			if(userData.Pets[i].id == id) {
				return userData.Pets[i];
			}
		}
		
		return null;
	}
	
	public static CampaignData GetCampaingn(byte id) {
		
		// The Dictionary indexer throws KeyNotFoundException for an id InitCampaigns did not
		// create.
		return userData.Campaigns[id];
	}
	
	/// <summary>
	/// Returns the unlocked cloth entry with this id, or null when there is none.
	/// </summary>
	public static LockedClothData GetCloth(byte id) {
		for(int i=0; i<userData.LockedClothes.Length; i++) {
			if(userData.LockedClothes[i].id == id) {
				return userData.LockedClothes[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Grants the rewards of every config row with this award id; the loop does not stop at the
	/// first match. It reads rewardType1-3, rewardAmount1-3 and rewardParam1-3 by reflection, and
	/// these must be byte, uint and short, or the unboxing throws. A zero type skips that slot.
	/// Type 8 names another award id in its param and is granted by recursing, since GetSingleAward
	/// does nothing for it.
	/// </summary>
	public static void GetAward(short awardId) {
		foreach(RM_Config.Award config in RM_Config.awards) {
			if(config.id == awardId) {
				
				// Example: VipLevel 3 with doubleVIPLv 3 gives a multiplier of 2, so an amount of
				// 100 grants 200. A doubleVIPLv of 0 doubles for every player.
				uint vipAdd = ((uint)(userData.VipLevel >= config.doubleVIPLv ? 2 : 1));
				for(int i=1; i<4; i++) {
					Type type = config.GetType();
					FieldInfo fieldInfo1 = type.GetField("rewardType" + i);
					FieldInfo fieldInfo2 = type.GetField("rewardAmount" + i);
					FieldInfo fieldInfo3 = type.GetField("rewardParam" + i);

					byte typeValue = ((byte)fieldInfo1.GetValue(config));

					if(typeValue != 0) {
						uint amountValue = ((uint)fieldInfo2.GetValue(config));
						short paramValue = ((short)fieldInfo3.GetValue(config));
						GetSingleAward(typeValue, amountValue*vipAdd, paramValue);
						if(typeValue == 8) {
							GetAward(paramValue);
						}
					}
				}
			}
					
		}
	}
	
	/// <summary>
	/// Applies one reward: 1 coins, 2 diamonds, 4 energy, 5 player exp, 6 TotalPop, 7 adds to the
	/// item named by param. Types 9 and 10 create one equipment or pet from param and ignore
	/// amount. 8 and every other type change nothing here.
	/// </summary>
	public static void GetSingleAward(byte typeValue, uint amountValue, short paramValue) {
		switch(typeValue) {
		case 1:
			userData.Coin += amountValue;
			break;
		case 2:
			userData.Diamond += amountValue;
			break;
		case 4:
			userData.Energy += (byte)amountValue;
			break;
		case 5:
			userData.UserExp += amountValue;
			break;
		case 6:
			userData.TotalPop += amountValue;
			break;
		case 7:
			GetItem((byte)paramValue).amount+=amountValue;
			break;
		case 8:
			break;
		case 9:
			NewEquipment((byte)paramValue);
			break;
		case 10:
			NewPet((byte)paramValue);
			break;
		}
	}
	
	/// <summary>
	/// Builds one CampaignData per kept campaign head. Start and end strings become Unix seconds,
	/// and details are filled from the config table for the head's type, with each award flattened
	/// by SplitAwards. A type with no case here keeps an empty details array.
	/// </summary>
	public static Dictionary<byte, CampaignData> InitCampaigns() {
		Dictionary<byte, CampaignData> campaigns = new Dictionary<byte, CampaignData>();
		
		for(int i = 0; i < RM_Config.campaignHeads.Length; i++) {
			RM_Config.CampaignHead head = RM_Config.campaignHeads[i];
			// A head is kept when its type is 2 or its id is 1. For example, type 3 with id 1 is
			// kept, and type 3 with id 4 is skipped.
			if(head.type != 2 && head.id != 1) {
				continue;
			}
			CampaignData campaign = new CampaignData();
			campaign.id = head.id;
			campaign.type = head.type;
			// DateTime.Parse uses the current culture and throws FormatException on text it cannot
			// read. The seconds since the epoch are cast to uint.
			campaign.startTime = ((uint)Convert.ToInt64((DateTime.Parse(head.startTime) - (new DateTime(1970, 1, 1, 0, 0, 0, 0))).TotalSeconds));
			campaign.endTime = ((uint)Convert.ToInt64((DateTime.Parse(head.endTime) - (new DateTime(1970, 1, 1, 0, 0, 0, 0))).TotalSeconds));
			campaign.step = 1;
			campaign.progress = 0;
			campaign.title = head.name;
			campaign.desc = head.desc;
			campaign.details = new ActDetailData[0];
			
			ActDetailData[] details = new ActDetailData[0];
			ActDetailData detail = new ActDetailData();
			switch(campaign.type) {
			// Only the first matching row is used, giving exactly one detail.
			case 1:
				foreach(RM_Config.CampaignType1 config in RM_Config.campaignType1s) {
					if(config.campaignId == campaign.id) {
						detail = new ActDetailData ();
						detail.isAccumulate = config.isAccumulate;
						detail.type = config.condition;
						detail.param1 = config.param1;
						detail.param2 = config.param2;
						detail.title = campaign.title;
						actAwards = new ActAwardData[0];
						SplitAwards(config.awardId);
						detail.awards = actAwards;
						campaign.details = new ActDetailData[1];
						campaign.details[0] = detail;
						break;
					}
				}
				break;
			// One detail per matching pack row. param2 holds the pack's config id and the title is
			// the pack name, not the campaign title.
			case 2:
				details = new ActDetailData[0];
				foreach(RM_Config.CampaignType2 config in RM_Config.campaignType2s) {
					if(config.campaignId == campaign.id) {
						detail = new ActDetailData ();
						detail.param2 = config.id;
						detail.title = config.packName;
						actAwards = new ActAwardData[0];
						SplitAwards(config.rewardId);
						detail.awards = actAwards;
						Array.Resize(ref details, details.Length+1);
						details[details.Length-1] = detail;
					}
				}
				campaign.details = details;
				break;
			case 3:
				details = new ActDetailData[0];
				foreach(RM_Config.CampaignType3 config in RM_Config.campaignType3s) {
					if(config.campaignId == campaign.id) {
						detail = new ActDetailData ();
						detail.isAccumulate = config.isAccumulate;
						detail.type = config.conditionType;
						detail.param1 = config.param1;
						detail.param2 = config.param2;
						detail.title = campaign.title;
						actAwards = new ActAwardData[0];
						SplitAwards(config.awardId);
						detail.awards = actAwards;
						Array.Resize(ref details, details.Length+1);
						details[details.Length-1] = detail;
					}
				}
				campaign.details = details;
				break;
			// Takes every row of campaignType5s; no campaignId filter is applied for this type.
			case 5:
				details = new ActDetailData[0];
				detail = new ActDetailData ();
				foreach(RM_Config.CampaignType5 config in RM_Config.campaignType5s) {
					detail.title = campaign.title;
					actAwards = new ActAwardData[0];
					SplitAwards(config.awardId);
					detail.awards = actAwards;
					Array.Resize(ref details, details.Length+1);
					details[details.Length-1] = detail;
				}
				campaign.details = details;
				break;
			case 6:
				details = new ActDetailData[0];
				foreach(RM_Config.CampaignType6 config in RM_Config.campaignType6s) {
					if(config.campaignId == campaign.id) {
						detail = new ActDetailData ();
						detail.isAccumulate = config.isAccumulate;
						detail.type = config.conditionType;
						detail.param1 = config.param1;
						detail.param2 = config.param2;
						detail.title = campaign.title;
						actAwards = new ActAwardData[0];
						SplitAwards(config.awardId);
						detail.awards = actAwards;
						Array.Resize(ref details, details.Length+1);
						details[details.Length-1] = detail;
					}
				}
				campaign.details = details;
				break;
			// Only the first matching row counts, and it yields a single detail with the campaign
			// title and no awards.
			case 7:
				detail = new ActDetailData ();
				foreach(RM_Config.CampaignType7 config in RM_Config.campaignType7s) {
					if(config.campaignId == campaign.id) {
						detail.awards = new ActAwardData[0];
						detail.title = campaign.title;
						campaign.details = new ActDetailData[1];
						campaign.details[0] = detail;
						break;
					}
				}
				break;
			case 8:
				details = new ActDetailData[0];
				foreach(RM_Config.CampaignType8 config in RM_Config.campaignType8s) {
					if(config.campaignId == campaign.id) {
						detail = new ActDetailData ();
						detail.isAccumulate = 0;
						// param1 is the number after the first underscore in giftId. For "abc_12",
						// IndexOf gives 3 and Substring(4, 2) gives "12". Without an underscore,
						// IndexOf is -1 and the whole string is parsed; non-digits throw
						// FormatException.
						detail.param1 = uint.Parse(config.giftId.Substring(config.giftId.IndexOf("_")+1, (config.giftId.Length-config.giftId.IndexOf("_")-1)));
						detail.title = campaign.title;
						actAwards = new ActAwardData[0];
						SplitAwards(config.awardId);
						detail.awards = actAwards;
						Array.Resize(ref details, details.Length+1);
						details[details.Length-1] = detail;
					}
				}
				campaign.details = details;
				break;
			// Every row of campaignType9s becomes a detail whose param1 is its weight, with an
			// empty title.
			case 9:
				details = new ActDetailData[0];
				foreach(RM_Config.CampaignType9 config in RM_Config.campaignType9s) {
					detail = new ActDetailData ();
					detail.param1 = config.weight;
					detail.title = String.Empty;
					actAwards = new ActAwardData[0];
					SplitAwards(config.awardId);
					detail.awards = actAwards;
					Array.Resize(ref details, details.Length+1);
					details[details.Length-1] = detail;
				}
				campaign.details = details;
				break;
			// Every row of campaignType10s becomes a detail whose param1 is its day, with an empty
			// title.
			case 10:
				details = new ActDetailData[0];
				foreach(RM_Config.CampaignType10 config in RM_Config.campaignType10s) {
					detail = new ActDetailData ();
					detail.param1 = config.day;
					detail.title = String.Empty;
					actAwards = new ActAwardData[0];
					SplitAwards(config.awardId);
					detail.awards = actAwards;
					Array.Resize(ref details, details.Length+1);
					details[details.Length-1] = detail;
				}
				campaign.details = details;
				break;
			}
			
			// Keys are the campaign ids cast to byte. Dictionary.Add throws if two kept heads
			// share an id.
			campaigns.Add((byte)campaign.id, campaign);
			
			
		}
		return campaigns;
	}
	
	/// <summary>
	/// Flattens an award id into actAwards, depth-first. Each nonzero slot of the first row with
	/// that id becomes an entry. A type 8 entry takes the row's iconId and is followed by the
	/// entries of the award it names. Example: A = [coins, type 8 → B] and B = [diamonds] give
	/// coins, the type 8 entry, then diamonds. There is no VIP doubling here.
	/// </summary>
	public static void SplitAwards(short awardId) {
		foreach(RM_Config.Award config in RM_Config.awards) {
			if(config.id == awardId) {
				
				for(int i=1; i<4; i++) {
					Type type = config.GetType();
					FieldInfo fieldInfo1 = type.GetField("rewardType" + i);
					FieldInfo fieldInfo2 = type.GetField("rewardAmount" + i);
					FieldInfo fieldInfo3 = type.GetField("rewardParam" + i);

					byte typeValue = ((byte)fieldInfo1.GetValue(config));
					
					if(typeValue != 0) {
						ActAwardData awardData = new ActAwardData();
						awardData.awardType = typeValue;
						awardData.amount = (uint)fieldInfo2.GetValue(config);
						// param is read as short and widened to uint, so a negative short becomes
						// a large uint value.
						awardData.param = ((uint)((short)fieldInfo3.GetValue(config)));
						awardData.icon = 0;
						awardData.parent = 0;
						if(typeValue == 8) {
							awardData.icon = config.iconId;
							Array.Resize(ref actAwards, actAwards.Length+1);
							actAwards[actAwards.Length-1] = awardData;
							
							SplitAwards((short)awardData.param);
						} else {
							Array.Resize(ref actAwards, actAwards.Length+1);
							actAwards[actAwards.Length-1] = awardData;
						}
					}
				}
				
				break;
			}
					
		}
	}
	
	/// <summary>
	/// Creates a level-1, unowned equipment with a new Guid and adds it to Equipments.
	/// OwnedEquipments gets it only if no entry there shares its template, so it holds the first
	/// copy of each template. The same object is shared by every array it enters.
	/// </summary>
	public static EquipmentData NewEquipment(byte templateId) {
		EquipmentData eqpData = new EquipmentData();
		eqpData.guid = Guid.NewGuid();
		eqpData.level = 1;
		eqpData.ownerId = 0;
		eqpData.position = 0;
		eqpData.tampleId = templateId;
		
		bool find = false;
		foreach(EquipmentData data in userData.OwnedEquipments) {
			if(data.tampleId == templateId) {
				find = true;
				break;
			}
		}
		if(!find) {
			Array.Resize(ref userData.OwnedEquipments, userData.OwnedEquipments.Length+1);
			userData.OwnedEquipments[userData.OwnedEquipments.Length-1] = eqpData;
		}
		
		Array.Resize(ref userData.Equipments, userData.Equipments.Length+1);
		userData.Equipments[userData.Equipments.Length-1] = eqpData;
		if(tempEquipments!=null) {
			Array.Resize(ref tempEquipments, tempEquipments.Length+1);
			tempEquipments[tempEquipments.Length-1] = eqpData;
		}
		
		return eqpData;
	}
	
	/// <summary>
	/// A pet already owned is not duplicated. Instead item 4 grows by the pet's part value from
	/// RM_ConfigPet. A new pet starts at level 1 with ownerId 0.
	/// </summary>
	public static void NewPet(byte petId) {
		bool find = false;
		for(int i=0; i<userData.Pets.Length;i++) {
			if(userData.Pets[i].id == petId) {
				find = true;
				GetItem(4).amount += RM_ConfigPet.GetConfigPet(petId).part;
				break;
			}
		}
		
		if(!find) {
			PetData newPet = new PetData();
			newPet.id = petId;
			newPet.level = 1;
			newPet.ownerId = 0;
			
			Array.Resize(ref userData.Pets, userData.Pets.Length+1);
			userData.Pets[userData.Pets.Length-1] = newPet;
		}
	}
	
	/// <summary>
	/// Fills six shop slots: 0-2 from rows with a coin price, 3 from rows with goodsId above 200
	/// sold for diamonds, and 4-5 from rows with a diamond price. Each slot draws a row and then
	/// one of its three goodsAmount fields. The list is replaced whole.
	/// </summary>
	public static void NewStarStoreList() {
		StarStoreGoods[] newList = new StarStoreGoods[6];
		
		uint normal = 0;
		uint diamond = 0;
		uint limited = 0;
		// Row weights work as running thresholds. The largest weight in each category sets that
		// category's draw range.
		for(int j=0; j<RM_Config.randomShops.Length; j++) {
			if(RM_Config.randomShops[j].coinPrice!=0 && RM_Config.randomShops[j].weight>normal) {
				normal = RM_Config.randomShops[j].weight;
			}
			if(RM_Config.randomShops[j].diamondPrice!=0 && RM_Config.randomShops[j].weight>diamond) {
				diamond = RM_Config.randomShops[j].weight;
			}
			if(RM_Config.randomShops[j].goodsId>200 && RM_Config.randomShops[j].weight>limited) {
				limited = RM_Config.randomShops[j].weight;
			}
		}
		
		// The first draw only feeds the seed formula below. Each reseed adds the previous draw
		// times 128 to the time stamp, so slots rolled within the same time stamp still get
		// different seeds.
		int randomSeed = UnityEngine.Random.Range(0,100);
		int index = 0;
		
		StarStoreGoods goods = new StarStoreGoods();
		for(int i=0; i<3; i++) {
			UnityEngine.Random.seed = (int)RM_Common.UserProperty.GetTimeStamp()+randomSeed*128;
			randomSeed = UnityEngine.Random.Range(0, ((int)normal));
			index = 0;
			// Scanning from the end keeps the lowest-index qualifying row whose weight exceeds the
			// draw. Example: weights 30, 70, 100 with a draw of 45 pick the row with 70. If
			// nothing qualifies, index stays 0.
			for(int j=RM_Config.randomShops.Length-1; j>=0; j--) {
				if(RM_Config.randomShops[j].coinPrice!=0 && randomSeed < RM_Config.randomShops[j].weight) {
					index = j;
				}
			}
			// Range(1, 4) yields 1 to 3, which picks the goodsAmount1, goodsAmount2 or
			// goodsAmount3 field by reflection.
			randomSeed = UnityEngine.Random.Range(1, 4);
			goods = new StarStoreGoods();
			goods.amount = ((byte)RM_Config.randomShops[index].GetType().GetField("goodsAmount" + randomSeed).GetValue(RM_Config.randomShops[index]));
			// The stored price already covers the whole stack: unit coin price times amount.
			goods.coinPrice = RM_Config.randomShops[index].coinPrice * goods.amount;
			goods.diamondPrice = 0;
			goods.id = RM_Config.randomShops[index].goodsId;
			goods.number = ((byte)i);
			goods.purchased = 0;
			goods.type = RM_Config.randomShops[index].goodsType;
			
			newList[i] = goods;
		}
		
		// Slot 3 is drawn only from rows with goodsId above 200 and priced as diamondPrice times
		// amount.
		UnityEngine.Random.seed = (int)RM_Common.UserProperty.GetTimeStamp()+randomSeed*128;
		randomSeed = UnityEngine.Random.Range(0, (int)limited);
		index = 0;
		for(int j=RM_Config.randomShops.Length-1; j>=0; j--) {
			if(RM_Config.randomShops[j].goodsId>200 && randomSeed < RM_Config.randomShops[j].weight) {
				index = j;
			}
		}
		randomSeed = UnityEngine.Random.Range(1, 4);
		goods = new StarStoreGoods();
		goods.amount = ((byte)RM_Config.randomShops[index].GetType().GetField("goodsAmount" + randomSeed).GetValue(RM_Config.randomShops[index]));
		goods.coinPrice = 0;
		goods.diamondPrice = RM_Config.randomShops[index].diamondPrice * goods.amount;
		goods.id = RM_Config.randomShops[index].goodsId;
		goods.number = 3;
		goods.purchased = 0;
		goods.type = RM_Config.randomShops[index].goodsType;
		
		newList[3] = goods;
		
		// Slots 4 and 5 are drawn independently from rows with a diamond price, so both can land
		// on the same goods.
		for(int i=4; i<6; i++) {
			
			UnityEngine.Random.seed = (int)RM_Common.UserProperty.GetTimeStamp()+randomSeed*128;
			randomSeed = UnityEngine.Random.Range(0, ((int)diamond));
			index = 0;
			for(int j=RM_Config.randomShops.Length-1; j>=0; j--) {
				if(RM_Config.randomShops[j].diamondPrice!=0 && randomSeed < RM_Config.randomShops[j].weight) {
					index = j;
				}
			}
			randomSeed = UnityEngine.Random.Range(1, 4);
			goods = new StarStoreGoods();
			goods.amount = ((byte)RM_Config.randomShops[index].GetType().GetField("goodsAmount" + randomSeed).GetValue(RM_Config.randomShops[index]));
			goods.diamondPrice = RM_Config.randomShops[index].diamondPrice * goods.amount;
			goods.coinPrice = 0;
			goods.id = RM_Config.randomShops[index].goodsId;
			goods.number = ((byte)i);
			goods.purchased = 0;
			goods.type = RM_Config.randomShops[index].goodsType;
			
			newList[i] = goods;
		}
		
		userData.StarStoreList = newList;
		
	}
	
	/// <summary>
	/// Draws a config row among concertLottery rows whose id equals type, using the same
	/// running-threshold pick as the shop. It grants the row's itemID through GetAward and returns
	/// it. If no row matches, the result is 0.
	/// </summary>
	public static short GetConcertAward(byte type) {
		
		int totalKeyWeight = 0;
		int keyWeightSeed = 0;
		short configId = 0;
		
		for(int i=0; i<RM_Config.concertLottery.Length; i++) {
			if(RM_Config.concertLottery[i].id == type && RM_Config.concertLottery[i].weight > totalKeyWeight) {
				totalKeyWeight = ((int)RM_Config.concertLottery[i].weight);
			}
		}
		
		UnityEngine.Random.seed = (int)RM_Common.UserProperty.GetTimeStamp();
		keyWeightSeed = UnityEngine.Random.Range(0, totalKeyWeight);
		for(int i=RM_Config.concertLottery.Length-1; i>=0; i--) {
			if(RM_Config.concertLottery[i].id == type && RM_Config.concertLottery[i].weight > keyWeightSeed) {
				configId = ((short)RM_Config.concertLottery[i].itemID);
			}
		}
		
		GetAward(configId);
		
		return configId;
	}
	
	/// <summary>
	/// Returns three values: a random role id from RoleList, popularity points drawn between the
	/// matching concert type's min and max inclusive, and a coin reward. It then applies all three
	/// to the profile. With no matching concert type, points and coins stay 0.
	/// </summary>
	public static int[] GetConcertPop(byte type) {
		
		byte[] roleIds = new byte[0];
		
		foreach(RoleData data in userData.RoleList) {
			Array.Resize(ref roleIds, roleIds.Length+1);
			roleIds[roleIds.Length-1] = data.id;
		}
		
		int roleSeed = roleIds.Length;
		
		int[] award = new int[3];
		
		UnityEngine.Random.seed = (int)RM_Common.UserProperty.GetTimeStamp();
		award[0] = roleIds[UnityEngine.Random.Range(0, roleSeed)];
		foreach(RM_Config.ConcertType data in RM_Config.concertTypes) {
			if(data.concertId == type) {
				award[1] = UnityEngine.Random.Range((int)data.rewardPointsMin, data.rewardPointsMax+1);
				// Uses TotalPop before this call's points are added. Example: base 100, multiple
				// 0.5 and TotalPop 200 give 200 coins, truncated by the int cast.
				award[2] = ((int)(data.goldRewardBase + (userData.TotalPop*data.goldRewardMultiple)));
				break;
			}
		}
		
		
		// GetRole returns a detached blank role for a missing id, but the id here comes from
		// RoleList itself, so the points land on a stored role.
		GetRole(((byte)award[0])).extraPop+= ((uint)award[1]);
		userData.TotalPop += ((uint)award[1]);
		userData.Coin += ((uint)award[2]);
		
		return award;
		
	}
	
	/// <summary>
	/// Takes the concert's stamina cost, stopping at zero, then charges diamonds of startPrice plus
	/// pricePerTime for each earlier run today, capped at priceCap. Example: start 10, step 5, cap
	/// 30 and 3 earlier runs charge 25; 5 earlier runs charge 30. The count then goes up, and
	/// CheckDateTime resets it daily.
	/// </summary>
	public static void GetConcertCost(byte type) {
		if(userData.Energy >= RM_Config.concertPrices[type-1].staminaCost) {
			userData.Energy -= RM_Config.concertPrices[type-1].staminaCost;
		} else {
			userData.Energy = 0;
		}
		
		switch(type) {
		case 1:
			if((RM_Config.concertPrices[type-1].startPrice+RM_Config.concertPrices[type-1].pricePerTime*userData.AreaTimes)<RM_Config.concertPrices[type-1].priceCap) {
				Consumption(2, RM_Config.concertPrices[type-1].startPrice+(uint)(RM_Config.concertPrices[type-1].pricePerTime*userData.AreaTimes));
			} else {
				Consumption(2, RM_Config.concertPrices[type-1].priceCap);
			}
			userData.AreaTimes++;
			break;
		case 2:
			if((RM_Config.concertPrices[type-1].startPrice+RM_Config.concertPrices[type-1].pricePerTime*userData.CountryTimes)<RM_Config.concertPrices[type-1].priceCap) {
				Consumption(2, RM_Config.concertPrices[type-1].startPrice+(uint)(RM_Config.concertPrices[type-1].pricePerTime*userData.CountryTimes));
			} else {
				Consumption(2, RM_Config.concertPrices[type-1].priceCap);
			}
			userData.CountryTimes++;
			break;
		case 3:
			if((RM_Config.concertPrices[type-1].startPrice+RM_Config.concertPrices[type-1].pricePerTime*userData.WorldTimes)<RM_Config.concertPrices[type-1].priceCap) {
				Consumption(2, RM_Config.concertPrices[type-1].startPrice+(uint)(RM_Config.concertPrices[type-1].pricePerTime*userData.WorldTimes));	
			} else {
				Consumption(2, RM_Config.concertPrices[type-1].priceCap);
			}
			userData.WorldTimes++;
			break;
		}
	}
	
	public static byte GetDailyTaskId() {
		UnityEngine.Random.seed = (int)RM_Common.UserProperty.GetTimeStamp();
		// The int overload excludes its maximum, so ids run from 1 to the number of daily task
		// rows.
		byte id = (byte)UnityEngine.Random.Range(1, RM_Config.everyDayTasks.Length+1);
		return id;
	}
	
	/// <summary>
	/// Builds a map from effect id to values for one role by merging, through AddDic: level
	/// bonuses, role skills, the role's equipment, every owned pet, clothes, two buff items and the
	/// role's car. Skill-style values scale linearly: base plus per-level times (level - 1).
	/// </summary>
	public static Dictionary<byte, double[]> GetGameProperty(byte roleId) {
		Dictionary<byte, double[]> skills = new Dictionary<byte, double[]>();
		
		RoleData roleData = GetRole(roleId);
		RM_Config.RoleLevelUp roleLevelUp = RM_RoleProperty.getRoleLevelUp(roleId, roleData.level);
		skills.Add(1, new double[]{roleLevelUp.scoreAdd, 0});
		skills.Add(2, new double[]{roleLevelUp.coinAdd, 0});
		skills.Add(3, new double[]{roleLevelUp.expAdd, 0});
		RM_Config.Role config = RM_ConfigRole.GetConfigRole(roleId);
		if(config.skill1!=0) {
			RM_Config.RoleSkill skillConfig = RM_Config.roleSkills[config.skill1-1];
			// Example: param1 10 with addPerLevel1 2 at role level 5 gives 10 + 2 * 4 = 18.
			// roleSkills is indexed by skill id minus 1.
			AddDic(ref skills, skillConfig.effect, new double[]{(skillConfig.param1+skillConfig.addPerLevel1*(roleData.level-1)),(skillConfig.param2+skillConfig.addPerLevel2*(roleData.level-1))});
		}
		if(config.skill2!=0) {
			RM_Config.RoleSkill skillConfig = RM_Config.roleSkills[config.skill2-1];
			AddDic(ref skills, skillConfig.effect, new double[]{(skillConfig.param1+skillConfig.addPerLevel1*(roleData.level-1)),(skillConfig.param2+skillConfig.addPerLevel2*(roleData.level-1))});
		}
		if(config.skill3!=0) {
			RM_Config.RoleSkill skillConfig = RM_Config.roleSkills[config.skill3-1];
			AddDic(ref skills, skillConfig.effect, new double[]{(skillConfig.param1+skillConfig.addPerLevel1*(roleData.level-1)),(skillConfig.param2+skillConfig.addPerLevel2*(roleData.level-1))});
		}
		
		if(roleData.equipments!=null) {
			foreach(EquipmentData data in roleData.equipments) {
				RM_Config.Equipment configEqp = RM_EqpProperty.GetConfigEqp(data.tampleId);
				AddDic(ref skills, configEqp.specAttr_1, new double[]{(configEqp.paramOne_1+configEqp.paramOnePerLevel_1*(data.level-1)),(configEqp.paramTwo_1+configEqp.paramTwoPerLevel_1*(data.level-1))});
			}
		}
		
		if(userData.Pets != null) {
			foreach(PetData item in userData.Pets) {
				RM_Config.Pet configPet = RM_PetProperty.GetConfigPet(item.id);
				// Pets not owned by this role, unowned ones included, add their extra attribute.
				// Only pets owned by this role add their special attributes 1-3, where attributes
				// 2 and 3 count only when nonzero.
				if(item.ownerId != roleId) {
					AddDic(ref skills, configPet.extraAttr, new double[]{(configPet.extraParam1+configPet.extraParamPerLevel1*(item.level-1)),(configPet.extraParam2+configPet.extraParamPerLevel2*(item.level-1))});
				} else {
					AddDic(ref skills, configPet.specAttr_1, new double[]{(configPet.paramOne_1+configPet.paramOnePerLevel_1*(item.level-1)),(configPet.paramTwo_1+configPet.paramTwoPerLevel_1*(item.level-1))});
					if(configPet.specAttr_2 != 0) {
						AddDic(ref skills, configPet.specAttr_2, new double[]{(configPet.paramOne_2+configPet.paramOnePerLevel_2*(item.level-1)),(configPet.paramTwo_2+configPet.paramTwoPerLevel_2*(item.level-1))});
					}
					if(configPet.specAttr_3 != 0) {
						AddDic(ref skills, configPet.specAttr_3, new double[]{(configPet.paramOne_3+configPet.paramOnePerLevel_3*(item.level-1)),(configPet.paramTwo_3+configPet.paramTwoPerLevel_3*(item.level-1))});
					}
				}
			}
		}
		
		if(userData.LockedClothes != null) {
			
			Dictionary<byte, byte> clothDic = new Dictionary<byte, byte>();
			for(int i=0; i<userData.LockedClothes.Length; i++) {
				
				// Maps each unlocked cloth to its level. Add throws if LockedClothes holds the
				// same id twice.
				clothDic.Add(userData.LockedClothes[i].id, userData.LockedClothes[i].level);
				
				// The worn cloth adds its three linked equipments at their maximum level, plus its
				// skill scaled by the cloth's own level.
				if(userData.LockedClothes[i].id == roleData.clothId) {
					RM_Config.Equipment eqpData = RM_EqpProperty.GetConfigEqp(RM_ConfigCloth.GetConfigCloth(userData.LockedClothes[i].id).eqpId1);
					AddDic(ref skills, eqpData.specAttr_1, new double[]{(eqpData.paramOne_1+eqpData.paramOnePerLevel_1*(RM_EqpProperty.getEqpMaxLevel(eqpData.id).maxLevel-1)),(eqpData.paramTwo_1+eqpData.paramTwoPerLevel_1*(RM_EqpProperty.getEqpMaxLevel(eqpData.id).maxLevel-1))});
					eqpData = RM_EqpProperty.GetConfigEqp(RM_ConfigCloth.GetConfigCloth(userData.LockedClothes[i].id).eqpId2);
					AddDic(ref skills, eqpData.specAttr_1, new double[]{(eqpData.paramOne_1+eqpData.paramOnePerLevel_1*(RM_EqpProperty.getEqpMaxLevel(eqpData.id).maxLevel-1)),(eqpData.paramTwo_1+eqpData.paramTwoPerLevel_1*(RM_EqpProperty.getEqpMaxLevel(eqpData.id).maxLevel-1))});
					eqpData = RM_EqpProperty.GetConfigEqp(RM_ConfigCloth.GetConfigCloth(userData.LockedClothes[i].id).eqpId3);
					AddDic(ref skills, eqpData.specAttr_1, new double[]{(eqpData.paramOne_1+eqpData.paramOnePerLevel_1*(RM_EqpProperty.getEqpMaxLevel(eqpData.id).maxLevel-1)),(eqpData.paramTwo_1+eqpData.paramTwoPerLevel_1*(RM_EqpProperty.getEqpMaxLevel(eqpData.id).maxLevel-1))});
					
					RM_Config.RoleSkill skillData = RM_Config.roleSkills[RM_ConfigCloth.GetConfigCloth(userData.LockedClothes[i].id).skillId-1];
					AddDic(ref skills, skillData.effect, new double[]{(skillData.param1+skillData.addPerLevel1*(userData.LockedClothes[i].level-1)),(skillData.param2+skillData.addPerLevel2*(userData.LockedClothes[i].level-1))});
				}
			}
			
			for(int i=0; i<RM_Config.clothupdates.Length; i++) {
				RM_Config.ClothUpdate clothConfig = RM_Config.clothupdates[i];
				// A cloth-upgrade row applies when the role owns that cloth at or above the row's
				// level. Rows with clothId 0 instead check the role's clothLevel.
				if(clothConfig.roleId == roleId && clothDic.ContainsKey(clothConfig.clothId) && clothConfig.level<=clothDic[clothConfig.clothId]) {
					AddDic(ref skills, clothConfig.specAttr, new double[]{clothConfig.param1, clothConfig.param2});
				} else if(clothConfig.roleId == roleId && clothConfig.clothId == 0 && clothConfig.level<=roleData.clothLevel) {
					AddDic(ref skills, clothConfig.specAttr, new double[]{clothConfig.param1, clothConfig.param2});
				}
			}
		}
		
		// The amount of item 11 is used as a buff id, not a count. Both GetItem calls here add
		// zero entries for items 11 and 18 if they are absent.
		if(GetItem(11).amount!=0) {
			for(int i=0; i<RM_Config.randomBuffs.Length; i++) {
				if(RM_Config.randomBuffs[i].id == GetItem(11).amount) {
					AddDic(ref skills, RM_Config.randomBuffs[i].attrEnum, new double[]{RM_Config.randomBuffs[i].param1, RM_Config.randomBuffs[i].param2});
					break;
				}
			}
		}
		if(GetItem(18).amount!=0) {
			AddDic(ref skills, 15, new double[]{30, 0});
		}
		
		if(roleData.carId!=0) {
			RM_DataManager.CarData dcar = GetCar(roleData.carId);
			RM_Config.Car ccar = RM_CarProperty.getConfigCar(roleData.carId);
			RM_Config.CarLevelUp cclu = RM_CarProperty.getConfigCarLevelUp(roleData.carId, roleData.carLevel);
			// Each of the car's four skill slots pairs a skill id from the car config with a level
			// from the car's level-up row. Slots with skill id 0 are skipped.
			for(int i=1; i<=4; i++) {
				//Config
				Type ctype = ccar.GetType();
				FieldInfo cfieldInfo1 = ctype.GetField("skill" + i);
				byte cskillid = ((byte)cfieldInfo1.GetValue(ccar));
				//Lv up
				ctype = cclu.GetType();
				cfieldInfo1 = ctype.GetField("skillLevel" + i);
				byte cskilllv = ((byte)cfieldInfo1.GetValue(cclu));
				//skill
				if(cskillid!=0) {
					RM_Config.RoleSkill cskillCur = RM_Config.roleSkills[cskillid-1];
					AddDic(ref skills, cskillCur.effect, new double[]{(cskillCur.param1+cskillCur.addPerLevel1*(cskilllv-1)),(cskillCur.param2+cskillCur.addPerLevel2*(cskilllv-1))});
				}
			}
		}
		
		return skills;
	}
	
	/// <summary>
	/// Merges one effect into the map, by effect id. Ids below 17, 23, 25-32 and 34 add to the
	/// first value; 33 and 35 add to both values. Ids 17-22 hold key/value pairs: a matching key
	/// adds to its value, otherwise a pair is appended. Any other id already present is left
	/// unchanged. A new id stores the passed array itself.
	/// </summary>
	public static void AddDic(ref Dictionary<byte, double[]> dic, byte id, double[] param) {
		if(dic.ContainsKey(id)) {
			// Example for id 18: {5, 10} merged with {5, 3} becomes {5, 13}; then merging {7, 2}
			// appends to give {5, 13, 7, 2}. Keys are compared in the first five pairs only.
			if(id<17 || id==23 || (id>24 && id<33) || id==34) {
				dic[id][0]+=param[0];
			} else if(id>16 && id<23) {
				if(dic[id][0] == param[0]) {
					dic[id][1]+=param[1];
				} else if(dic[id].Length>=4 && dic[id][2] == param[0]) {
					dic[id][3]+=param[1];
				} else if(dic[id].Length>=6 && dic[id][4] == param[0]) {
					dic[id][5]+=param[1];
				} else if(dic[id].Length>=8 && dic[id][6] == param[0]) {
					dic[id][7]+=param[1];
				} else if(dic[id].Length>=10 && dic[id][8] == param[0]) {
					dic[id][9]+=param[1];
				} else {
					double[] dicValue = dic[id];
					Array.Resize(ref dicValue, dicValue.Length+2);
					dicValue[dicValue.Length-2] = param[0];
					dicValue[dicValue.Length-1] = param[1];
					dic[id] = dicValue;
				}
			} else if(id==33 || id==35) {
				dic[id][0]+=param[0];
				dic[id][1]+=param[1];
			}
			return;
		}
		dic.Add(id, param);
	}
	
	/// <summary>
	/// Returns the smallest and largest weights among rows with this id: petLotteries for type 1,
	/// equipmentLotteries for type 2. With no matching row, or any other type, it returns
	/// {int.MaxValue, 0}.
	/// </summary>
	public static int[] GetLotteryMaxWeight(byte type, byte id) {
		int[] lw = new int[]{int.MaxValue, 0};
		if(type == 1) {
			for(int i=0; i<RM_Config.petLotteries.Length; i++) {
				if(RM_Config.petLotteries[i].id == id) {
					if(RM_Config.petLotteries[i].weight>lw[1]) {
						lw[1] = ((int)RM_Config.petLotteries[i].weight);
					}
					if(RM_Config.petLotteries[i].weight<lw[0]) {
						lw[0] = ((int)RM_Config.petLotteries[i].weight);
					}
				}
			}
		} else if(type == 2) {
			for(int i=0; i<RM_Config.equipmentLotteries.Length; i++) {
				if(RM_Config.equipmentLotteries[i].id == id) {
					if(RM_Config.equipmentLotteries[i].weight>lw[1]) {
						lw[1] = ((int)RM_Config.equipmentLotteries[i].weight);
					}
					if(RM_Config.equipmentLotteries[i].weight<lw[0]) {
						lw[0] = ((int)RM_Config.equipmentLotteries[i].weight);
					}
				}
			}
		}
		return lw;
	}
	
	/// <summary>
	/// Linear search of the main task config. Returns null when the id is absent.
	/// </summary>
	public static RM_Config.MainTask GetMainTaskConfig(short taskId) {
		foreach(RM_Config.MainTask data in RM_Config.mainTasks) {
			if(data.id == taskId) {
				return data;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Restricts what the save stream may contain. The allowed types are primitives, string,
	/// DateTime, Guid, Hashtable, types nested in RM_DataManager, arrays of allowed types, and
	/// core-library System.Collections.Generic types whose generic arguments are also allowed.
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			// A name that does not resolve gives null. IsAllowed rejects null, so unknown types
			// fail with SerializationException.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(!IsAllowed(type)) {
				throw new SerializationException("Unexpected type in save data: " + typeName);
			}
			return type;
		}
		
		private static bool IsAllowed(Type type) {
			if(type == null) {
				return false;
			}
			if(type.IsArray) {
				// Arrays are judged by their element type: EquipmentData[] passes because
				// EquipmentData is nested in RM_DataManager.
				return IsAllowed(type.GetElementType());
			}
			if(type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(Hashtable)) {
				return true;
			}
			if(type.DeclaringType == typeof(RM_DataManager)) {
				return true;
			}
			// Example: Dictionary<ushort, CoolDownTimeData> passes because both arguments pass,
			// while a Dictionary<string, object> fails on object. A non-generic type from that
			// namespace passes on the namespace alone.
			if(type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic") {
				if(type.IsGenericType) {
					foreach(Type arg in type.GetGenericArguments()) {
						if(!IsAllowed(arg)) {
							return false;
						}
					}
				}
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Saved field by field through Serialize's Hashtable rather than as one object. Each field's
	/// type is therefore part of the save format.
	/// </summary>
	[Serializable]
	public class UserData {
		public uint UserId;	//玩家帐户ID
		public uint OfflineState;	//离线检查
		public uint ChunGeBiCost;
		public byte VipLevel;	//VIP等级
		public uint UserExp;	//玩家经验
		public byte UserLevel;	//剧团团长等级
		public byte Energy;	//当前体力
		public ushort EnergyCooldownTime;	//体力冷却时间
		public uint Coin;	//金钱
		public uint Diamond;	//钻石
		public byte ContinueDay;	//每日签到
		/// <summary>
		/// Cycles 1 to 7 in CheckDateTime, which copies it into ContinueDay.
		/// </summary>
		public byte ContinueDaySaved;
		public byte DailyTaskStep;	//每日任务进行状态
		public byte DailyTaskId;	//每日任务 ID
		public uint DailyTaskProgress;	//每日任务进度
		public byte RelayRoleId;	//当前接力主角 RoleID
		public byte CurrentRoleId;	//当前人物ID
		public byte CurrentRoleClothLevel;	//当前人物衣装等级
		public byte CurrentRoleLevel;	//当前人物等级
		public byte CurrentRoleMaxLevel;
		public byte CurrentRoleClothId;	//当前人物衣装
		public uint CurrentRoleExtraPop;
		public byte CurrentPetId;	//当前宠物
		public byte CurrentPetLevel;	//当前宠物等级
		public byte CurrentCarId;
		public byte CurrentCarLevel;
		public EquipmentData[] CurrentRoleEquipment;	//当前装备
		public ushort TutorialState;	//新手教学状态
		/// <summary>
		/// Keyed by the cooldown ids 101, 102, 111 and 112 that InitData creates. Each time is set
		/// from config when Consumption starts that cooldown.
		/// </summary>
		public Dictionary<ushort, CoolDownTimeData> CurrentCoolDownTime;	//当前冷却时间集合
		public byte BagLimit;	//背包容量
		public PetData[] Pets;	//拥有宠物
		public EquipmentData[] Equipments;	//装备物件
		public ItemData[] Items;	//拥有物品
		public EquipmentData[] OwnedEquipments;	//拥有装备
		/// <summary>
		/// Keyed by campaign id cast to byte, as built by InitCampaigns.
		/// </summary>
		public Dictionary<byte, CampaignData> Campaigns;
		public uint HighestScore;	//玩家最高分（解锁人物、商业街用）
		public OpenRoleData[] OpenRoles;
		public LockedClothData[] LockedClothes;
		public byte StarStoreRefreshTime;
		public byte BuyStaminaTimes;
		public byte WeekCardDays;	//周卡剩余天数
		public byte WeekCardRecived;
		public MainTaskData[] MainTasks;
		public byte EquipChipLotteryTimes;
		public byte PetChipLotteryTimes;
		/// <summary>
		/// Not written to the file; rebuilt from config on creation and on each load.
		/// </summary>
		public PaymentTutorialParamData[] PaymentTutorialParam;
		public byte CardModeLeftTime;
		public CarData[] Cars;
		public RoleData[] RoleList;
		public PaymentData Payment;
		public string NickName;
		public uint TotalPop;
		public byte AreaTimes;
		public byte CountryTimes;
		public byte WorldTimes;
		/// <summary>
		/// Six slots, rebuilt whole by NewStarStoreList.
		/// </summary>
		public StarStoreGoods[] StarStoreList;
		public byte MapId;
		public byte LevelId;
		public DateTime LastLoginTime;	//最后一次登录日期
		public DateTime EnergyCoolTime;	//最后体力刷新日期
		/// <summary>
		/// Same keys as CurrentCoolDownTime. Values are UTC times read by GetTimeChangedForLottery.
		/// </summary>
		public Dictionary<ushort, DateTime> LotteryCoolTime;
		public uint CoinCost;
		public uint DiamondCost;
		public uint RMBCost;
		public uint TotalDays;
		public uint PaymentTimes;
		public DateTime DailyTaskContinueDays;
		public uint DailyTaskContinueTimes;
		public byte FirstPaymentParam;
		public OffLineOrder[] OffLineOrders;
	}
	
	/// <summary>
	/// Per-role state. GetRole returns the stored instance, so changes to it persist on the next
	/// save.
	/// </summary>
	[Serializable]
	public class RoleData {
		public byte id;
		public byte clothLevel;
		public byte level;
		public byte maxLevel;
		public byte clothId;
		public uint extraPop;
		public byte petId;
		public byte petLevel;
		public byte carId;
		public byte carLevel;
		public EquipmentData[] equipments;
	}
	
	/// <summary>
	/// Equipment copies are told apart by guid; tampleId names the config template.
	/// </summary>
	[Serializable]
	public class EquipmentData {
		public byte tampleId;
		public byte level;
		public Guid guid;
		public byte ownerId;
		public byte position;
	}
	
	[Serializable]
	public class PetData {
		public byte id;
		public byte level;
		public byte ownerId;
	}
	
	/// <summary>
	/// A class, so the object returned by GetItem is the stored entry, and changing its amount
	/// changes the profile.
	/// </summary>
	[Serializable]
	public class ItemData {
		public byte id;
		public uint amount;
	}
	
	[Serializable]
	public class CarData {
		public byte id;
		public byte level;
		public byte ownerId;
	}
	
	/// <summary>
	/// startTime and endTime are seconds since the Unix epoch, converted from config strings in
	/// InitCampaigns.
	/// </summary>
	[Serializable]
	public class CampaignData {
		public short id;
		public byte type;
		public uint startTime;
		public uint endTime;
		public byte step;
		public uint progress;
		public string title;
		public string desc;
		public ActDetailData[] details;
	}
	
	[Serializable]
	public class ActDetailData {
		public byte type;
		public byte isAccumulate;
		public uint param1;
		public uint param2;
		public string title;
		public ActAwardData[] awards;
	}
	
	/// <summary>
	/// One flattened reward from SplitAwards. param holds the item, equipment, pet or nested award
	/// id, and icon is set only on type 8 entries.
	/// </summary>
	[Serializable]
	public class ActAwardData {
		public byte awardType;
		public uint amount;
		public uint param;
		public byte icon;
		public int parent;
	}
	
	[Serializable]
	public class OpenRoleData {
		public byte id;
		public byte lockState;	//锁定状态
	}
	
	[Serializable]
	public class CoolDownTimeData {
		public ushort id;
		public uint time;
	}
	
	[Serializable]
	public class LockedClothData {
		public byte id;
		public byte level;
	}
	
	[Serializable]
	public class MainTaskData {
		public ushort id;
		public uint progress;
		public byte recivedState;
	}
	
	[Serializable]
	public class PaymentTutorialParamData {
		public string id;
		public string value;
	}
	
	[Serializable]
	public class PaymentData {
		public ushort progress;
		public ushort recivedState;
	}
	
	[Serializable]
	public class StarStoreGoods {
		public byte number;
		public byte type;
		public ushort id;
		public byte amount;
		public uint coinPrice;
		public uint diamondPrice;
		public byte purchased;
	}
	
	[Serializable]
	public class OffLineOrder {
		public string order;
		public string product;
	}
	
	/// <summary>
	/// Not marked Serializable and never saved. CheckData recreates it on each start.
	/// </summary>
	public class TempData {
		public byte gameType;
		public byte simOperator;
		public Dictionary<string, string> order;
	}
	
	
}
