using UnityEngine;
using System.Collections.Generic;
public class RM_UnlockClothController : MonoBehaviour
{

	/// <summary>
	/// Ids of locked cloths whose three required pieces are all owned at max level. The list is
	/// shared and is only trimmed by changeClothState.
	/// </summary>
	public static List<byte> unlockClothes = new List<byte> ();
	
	public static void checkClothState(){		
		for(int i=0;i<RM_Config.clothes.Length;i++){
			// Only cloths of roles the player owns (a non-zero roleId) that are still locked are
			// checked.
			if(RM_RoleProperty.getRoleInfo (RM_Config.clothes[i].charID).roleId!=0&&RM_ConfigCloth.GetClothState(RM_Config.clothes[i].id)==RM_ConfigCloth.State.Lock){
				bool eqp1 = false;
				bool eqp2 = false;
				bool eqp3 = false;
				foreach(System.Collections.Generic.KeyValuePair<System.Guid,RM_GlobalData.Equip> _eqp in RM_GlobalData.myequipments){
					// Because of the else-if chain, one piece can fill only the first slot it
					// matches.
					if(_eqp.Value.templageId == RM_Config.clothes[i].eqpId1 && _eqp.Value.equipLevel == RM_EqpProperty.getEqpMaxLevel (_eqp.Value.templageId).maxLevel){
						eqp1 = true;
					}else if(_eqp.Value.templageId == RM_Config.clothes[i].eqpId2 && _eqp.Value.equipLevel == RM_EqpProperty.getEqpMaxLevel (_eqp.Value.templageId).maxLevel){
						eqp2 = true;
					}else if(_eqp.Value.templageId == RM_Config.clothes[i].eqpId3 && _eqp.Value.equipLevel == RM_EqpProperty.getEqpMaxLevel (_eqp.Value.templageId).maxLevel){
						eqp3 = true;
					}
					// This is tested inside the loop so the scan stops once all three are found.
					// Contains keeps repeated calls from adding duplicates.
					if(eqp1 && eqp2 && eqp3 && !unlockClothes.Contains(RM_Config.clothes[i].id)){
						unlockClothes.Add(RM_Config.clothes[i].id);
						break;
					}																				
				}
			}
		}
		
	}
	
	/// <summary>
	/// Removing an id that is not in the list does nothing.
	/// </summary>
	public static void changeClothState(byte clothId){
		if(unlockClothes.Count!=0){
			unlockClothes.Remove(clothId);
		}
	}
	
}
