/*
 * Two checks over RM_GlobalData.roleInfos that are true when a role with the given id has reached
 * level 10 or level 20.
 */
using UnityEngine;

public class CheckEqpNum : MonoBehaviour {
	public static bool EqpNumber2(byte RoleNum)
	{

		foreach(RM_GlobalData.RoleInfo result in RM_GlobalData.roleInfos)
		{
			if(result.roleId == RoleNum && result.roleLevel >= 10)
				return true;
		}
		return false;
	}
	
	public static bool EqpNumber3(byte RoleNum)
	{
		
		foreach(RM_GlobalData.RoleInfo result in RM_GlobalData.roleInfos)
		{
			if(result.roleId == RoleNum && result.roleLevel >= 20)
				return true;
		}
		return false;
	}
}
