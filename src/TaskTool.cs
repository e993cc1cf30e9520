using UnityEngine;
using System.Collections.Generic;

public class TaskTool : MonoBehaviour
{
		/// <summary>
		/// Values start at 1 and are compared as bytes with the configured questType, so their
		/// order must follow the config.
		/// </summary>
		public enum taskType
		{
				SendEnergy = 1,
				BuyItem,
				PlayGame,
				RunDistance,
				GetScore,
				GetCoin,
				Jumps,
				FeverTimes,
				PickupItems,
				Transcend,
				Roleup,
				PetLottery,
				Petup,
				EqpLottery,
				Eqpup,
				Concerts,
				PlayerLevel,
				RoleLevel,
				CommonSkill,
				PetAmount,
				ItemAmount,
				KillEnemy,
				Pop,
				ReciveEnery,
		}

		/// <summary>
		/// Numbering is positional from 1, and the first 24 members match taskType. Inserting a
		/// member shifts every literal tested in checkMainAchivementById; for example, 33 is
		/// UnlockRoleCloth and 51 is MaxLevelPets.
		/// </summary>
		public enum mainTaskType
		{
				SendEnergy = 1,
				BuyItem,
				PlayGame,
				RunDistance,
				GetScore,
				GetCoin,
				Jumps,
				FeverTimes,
				PickupItems,
				Transcend,
				Roleup,
				PetLottery,
				Petup,
				EqpLottery,
				Eqpup,
				Concerts,
				PlayerLevel,
				RoleLevel,
				CommonSkill,
				PetAmount,
				ItemAmount,
				KillEnemy,
				Pop,
				ReciveEnery,
				CostCoin,
				CostDiamond,
				PaymentAmount,
				ContinueDay,
				PaymentCount,
				GuideComplete,
				UnlockRole,
				UnlockRoleAmount,
				UnlockRoleCloth,
				PetLevel,
				EqpAmount,
				EqpLevel,
				BuyStarItemTimes,
				HighestScore,
				RandomTasks,
				CommonSkillUp,
				CompetionGroup,
				TotalRoleLevels,
				MedalAmount,
				MaxLevelEqps,
				OverStarsPets,
				OverStarsEqps,
				BuyStamina,
				TearCards,
				LimitedStarPetAmout,
				LimitedStarEqpAmount,
				MaxLevelPets,

		}

		/// <summary>
		/// Progress counts only while the daily task is within steps 1 to 5, and only when the type
		/// matches the current task. taskId is 1-based: id 3 reads everyDayTasks[2].
		/// </summary>
		public static void updateTaskCourse (taskType type, uint course)
		{
				if (RM_GlobalData.myTask.taskStep > 5){
						return;
				}	
				if ((byte)type != RM_Config.everyDayTasks [RM_GlobalData.myTask.taskId - 1].questType){
						return;
				}
				// Types not listed here, such as FeverTimes or KillEnemy, add nothing even when
				// they match.
				switch (type) {
				case taskType.SendEnergy:
				case taskType.BuyItem:
				case taskType.PlayGame:
				case taskType.RunDistance:
				case taskType.GetScore:
				case taskType.GetCoin:
				case taskType.Jumps:
				case taskType.PickupItems:
				case taskType.Transcend:
				case taskType.Roleup:
				case taskType.PetLottery:
				case taskType.Petup:
				case taskType.EqpLottery:
				case taskType.Eqpup:
				case taskType.Concerts:
						{
								RM_GlobalData.myTask.taskCourse += course;
								// In offline mode the progress is mirrored into the saved data,
								// but nothing is serialized here.
								if(RM_Common.NetworkManager.OFFLINMODE){
									RM_DataManager.userData.DailyTaskProgress+=course;
								}
						}
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// Returns true once progress reaches the current step's target. A step outside 1 to 5
		/// always gives false.
		/// </summary>
		public static bool checkTaskCourse ()
		{
				RM_Config.EveryDayTask task = RM_TaskProperty.GetConfigTask (RM_GlobalData.myTask.taskId);
				switch (RM_GlobalData.myTask.taskStep) {
				case 1:
				
						if (RM_GlobalData.myTask.taskCourse >= task.quest1) {
								return true;		
						}
						break;
				case 2:
						if (RM_GlobalData.myTask.taskCourse >= task.quest2) {
								return true;			
						}
						break;
				case 3:
						if (RM_GlobalData.myTask.taskCourse >= task.quest3) {
								return true;			
				
						}
						break;
				case 4:
						if (RM_GlobalData.myTask.taskCourse >= task.quest4) {
								return true;			
				
						}
						break;
				case 5:
						if (RM_GlobalData.myTask.taskCourse >= task.quest5) {
								return true;			
						}
						break;
				default:
			
						break;
				}
    
				return false;
		}


		public static void checkMainAchivementById (RM_GlobalData.MainAchivement ma, RM_Config.MainTask mt, short id, uint course,short param = 0)
		{
				// For these types, a param2 of 0 counts every event. Otherwise only events whose
				// param equals param2 count.
				if (mt.questType == 33 || mt.questType == 31 || mt.questType == 32 ||
						mt.questType == 20 || mt.questType == 32 || mt.questType == 21 ||
						mt.questType == 35 || mt.questType == 17) {
						if(mt.param2==0){
							ma.process += course;
							if (ma.process >= mt.param1) {
								ma.isFinished = true;
							}
							return;
						}
						if (param == mt.param2){
								ma.process += course;
								if (ma.process >= mt.param1) {
										ma.isFinished = true;
								}
								return;
						}
						return;
				}
	
				// Unlike the group above, completion is rechecked even when param does not match.
				if (mt.questType == 49 || mt.questType == 50) {
						if (mt.param2 == 0) {
								ma.process += course;
						} else if (param == mt.param2){
								ma.process += course;
						}
						if (ma.process >= mt.param1) {
								ma.isFinished = true;
						}
						return;
				} else if (mt.questType == 45 || mt.questType == 46 ||
						mt.questType == 43) {
		
						// The threshold is inclusive: with param2 at 5, events with param 5 or 6
						// both count.
						if (param >= mt.param2) {
								ma.process += course;
						}
						if (ma.process >= mt.param1) {
								ma.isFinished = true;
						}
						return;
				} else if (mt.questType == 23) {
						if (course > ma.process) {
								ma.process = course;
								if (ma.process >= mt.param1) {
										ma.isFinished = true;
								}
						}
						return; 
				} else if (mt.questType == 34) {
						if (mt.param2 != 0) {
								if (param == mt.param2) {
										ma.process += course;
										if (ma.process >= mt.param1) {
												ma.isFinished = true;
										}
										return;
								}
								return;
						} else {
								bool result = false;
								uint _process = ma.process;
								foreach(System.Collections.Generic.KeyValuePair<byte,RM_GlobalData.Pet> pair in RM_GlobalData.mypet){	
										if (pair.Value.petLevel >= mt.param1) {
												result = true;
										}
										if(pair.Value.petLevel>_process){
												_process=pair.Value.petLevel;
										}
								}
								ma.process = _process;
								ma.isFinished = result;
								return;
						}
				} else if (mt.questType == 36) {
						if (mt.param2 != 0) {
								if (param == mt.param2) {
										ma.process += course;
										if (ma.process >= mt.param1) {
												ma.isFinished = true;
										}
										return;
								}
								return;
						} else {
								bool result = false;
								uint _process = ma.process;
								foreach(System.Collections.Generic.KeyValuePair<System.Guid,RM_GlobalData.Equip> pair in RM_GlobalData.myequipments){
										if (pair.Value.equipLevel >= mt.param1) {
												result = true;
										}
										if(pair.Value.equipLevel>_process){
												_process=pair.Value.equipLevel;
										}
								}
								ma.process=_process;
								ma.isFinished = result;
								return;
						}
				} else if (mt.questType == 18) {
						if (mt.param2 > 0) {
								if (param == mt.param2) {
										ma.process += course;
										if (ma.process >= mt.param1) {
												ma.isFinished = true;
										}
										return;
								}
								return;
						} else {
								if(mt.param2==-1){
									bool result=false;
									uint _process= ma.process;
									foreach (RM_GlobalData.RoleInfo role in RM_GlobalData.roleInfos){
										if (role.roleLevel >= mt.param1) {
										result = true;
										}
										if(role.roleLevel>_process){
										_process=role.roleLevel;
										}
									}
									ma.process=_process;
									ma.isFinished=result;
									return;	
								}else{
									bool result = true;
									uint _process=uint.MaxValue;
									foreach (RM_GlobalData.RoleInfo role in RM_GlobalData.roleInfos){
										if (role.roleLevel < mt.param1) {
										result = false;
										}
										if(role.roleLevel<_process){
											_process=role.roleLevel;
										}
								}
									ma.process=_process;
									ma.isFinished = result;
									return;
								}
						}
				} else if (mt.questType == 38) {
						// HighestScore only keeps the maximum; isFinished is left to
						// checkAllMainAchivement.
						if (course > ma.process) {
								ma.process = course;
						}
						return;   
				} else if (mt.questType == 19) {
						if (mt.param2 != 0) {
								if (param == mt.param2) {
										ma.process += course;
										if (ma.process >= mt.param1) {
												ma.isFinished = true;
										}
										return;
								}
								return;
						} else {
								// Finished only when every skill is at least param1; process holds
								// the lowest skill level seen. An empty skill list counts as finished.
								bool result = true;
								uint _process = uint.MaxValue;
								foreach (RM_GlobalData.Skill skill in RM_GlobalData.skills) {
										if ((uint)skill.skillLevel < _process) {
												_process = (uint)skill.skillLevel;
										}
										if (skill.skillLevel < mt.param1) {
												result = false;
												break;
										}
								}
								ma.process = _process;
								ma.isFinished = result;
								return;
						}
				} else {
						// Other types add course when isAccumulate is 1, and otherwise keep the
						// highest value seen.
						if (mt.isAccumulate == 1) {
								if(mt.param2 == 0){
										ma.process += course;
										if (ma.process >= mt.param1){
												ma.isFinished = true;
										}
										return;	
								}else{
										if (param == mt.param2) {
												ma.process += course;
												if (ma.process >= mt.param1){
														ma.isFinished = true;
												}
												return;			
										} 
										return;
								}
						} else {
								if(mt.param2 == 0){
										if (course > ma.process){
												ma.process = course;
												if (ma.process >= mt.param1) {
														ma.isFinished = true;
												}	
										} 
										return;
								} else {
										if (param == mt.param2) {
												if (course > ma.process){
														ma.process = course;
														if (ma.process >= mt.param1) {
																ma.isFinished = true;
														}	
												} 
												return;
										} 
										return;
								}
						}
				}
		}

		/// <summary>
		/// Each campaign is checked against the detail of its current 1-based step, and type 6
		/// campaigns are skipped. A single global flag is raised; only refreshCT3Campaign lowers
		/// it.
		/// </summary>
		public static void checkActivityTask (byte id, uint course, short param = 0)
		{
				if (RM_GlobalData.myCT3s == null) {
						return;
				}
				if (RM_GlobalData.myCT3s.Count==0) {
						return;
				}
				for (int i = 0; i < RM_GlobalData.myCT3s.Count; i++) {

						RM_Activity.actDetail ad = RM_GlobalData.myCT3s [i].details [RM_GlobalData.myCT3s [i].step - 1];
						if (id == ad.type && RM_GlobalData.myCT3s[i].type != 6) {
								if (ad.isAccumulate == 0) {
										if(course>RM_GlobalData.myCT3s[i].progress){
												RM_GlobalData.myCT3s[i].progress=course;
										}
										if (RM_GlobalData.myCT3s[i].progress >= ad.param1) {
												RM_GlobalData.actTaskFinished = true;
										}		
								} else {
										RM_GlobalData.myCT3s[i].progress += course;
										if (RM_GlobalData.myCT3s[i].progress >= ad.param1) {
												RM_GlobalData.actTaskFinished = true;
										}		
								}
						}				
				}
		}

		/// <summary>
		/// Recomputes every flag from process, so flags can go back to false. Every achievement id
		/// must exist in RM_Config.mainTasks.
		/// </summary>
		public static void checkAllMainAchivement ()
		{
				for (int i = 0; i < RM_GlobalData.myMainAchivements.Count; i++) {
                    if (RM_GlobalData.myMainAchivements[i].process >= getMainTaskConfig((short)RM_GlobalData.myMainAchivements[i].id).param1){
							RM_GlobalData.myMainAchivements [i].isFinished = true;
					}else {
							RM_GlobalData.myMainAchivements [i].isFinished = false;
					}
				}
		}

		public static void checkMainAchivement (mainTaskType type, uint course, short param = 0)
		{
				// Activity tasks get the same event first, with the numeric type value.
				checkActivityTask ((byte)type, course, param); 
				for (int i = 0; i < RM_GlobalData.myMainAchivements.Count; i++) {
						RM_Config.MainTask mainTask = getMainTaskConfig ((short)RM_GlobalData.myMainAchivements [i].id);
						if (mainTask.questType != (byte)type) {
								continue;
						}
						checkMainAchivementById (RM_GlobalData.myMainAchivements [i], mainTask, mainTask.id, course, param);
						// Offline, each matching achievement writes its progress and serializes
						// the save file once.
						if(RM_Common.NetworkManager.OFFLINMODE){
							for (int j = 0; j < RM_DataManager.userData.MainTasks.Length; j++) {
									if(RM_DataManager.userData.MainTasks [j].id == RM_GlobalData.myMainAchivements [i].id){
											RM_DataManager.userData.MainTasks [j].progress = RM_GlobalData.myMainAchivements [i].process;
											RM_DataManager.Serialize (RM_DataManager.userData);
											break;
									}
							}
						}
				}
		}

		/// <summary>
		/// Advances the campaign to its next step. Progress is reset except for type 6, and the
		/// global finished flag is cleared.
		/// </summary>
		public static void refreshCT3Campaign (byte actId)
		{
				if (RM_GlobalData.myCT3s.Count == 0) {
						return;
				}
				for( int i = 0;i<RM_GlobalData.myCT3s.Count;i++){
					if(RM_GlobalData.myCT3s[i].id == actId){
						if (RM_GlobalData.myCT3s [i].type != 6) {
							RM_GlobalData.myCT3s [i].progress = 0;
						}
						RM_GlobalData.myCT3s [i].step++;
					RM_GlobalData.actTaskFinished = false;

						
					}
				}
		}

		/// <summary>
		/// Linear search; returns null when no task has the id.
		/// </summary>
		public static RM_Config.MainTask getMainTaskConfig (short id)
		{
				for (int i = 0; i < RM_Config.mainTasks.Length; i++) {
						if (RM_Config.mainTasks [i].id == id) {
								return RM_Config.mainTasks [i];
						}
				}
				return null;
		}
		
		/// <summary>
		/// Linear search; returns null when no achievement has the id.
		/// </summary>
		public static RM_GlobalData.MainAchivement getMainTaskData (short id)
		{
				for (int i = 0; i < RM_GlobalData.myMainAchivements.Count; i++) {
						if (RM_GlobalData.myMainAchivements [i].id == id) {
								return RM_GlobalData.myMainAchivements [i];
						}
				}
				return null;
		}

		/// <summary>
		/// Returns 0 while base Popularity is 0.
		/// </summary>
		public static uint reCountAdditionPopularity ()
		{
				if (RM_GlobalData.Popularity == 0) {
						return 0;
				}
				uint additionPopularity = 0;
				foreach (RM_GlobalData.RoleInfo roleinfo in RM_GlobalData.roleInfos) {
						if (roleinfo.equipments != null) {
								foreach(RM_GlobalData.Equip eqp in roleinfo.equipments){
									if (eqp != null && eqp.templageId != 0){
											// Each piece adds pop plus popPerLevel for every level
											// above 1: level 4, popPerLevel 3 and pop 10 give 19.
											additionPopularity += (uint)((RM_GlobalData.myequipments [eqp.equipId].equipLevel - 1) * RM_EqpProperty.GetConfigEqp (eqp.templageId).popPerLevel + RM_EqpProperty.GetConfigEqp (eqp.templageId).pop);
									}
							}
						// A role's pet is added only when the role's equipment array is present.
						if (roleinfo.petId != 0) {
								additionPopularity += RM_PetProperty.getPetPop (RM_GlobalData.mypet [roleinfo.petId].petLevel, RM_ConfigPet.GetConfigPet (roleinfo.petId).quality);
						}
						}
				}
				return additionPopularity;
		}
}
