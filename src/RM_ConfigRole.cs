/*
 * Reads role config from RM_Config.roles, and reads or edits the player's per-role records in
 * RM_GlobalData.roleInfos, matching on roleId.
 */
using UnityEngine;

public class RM_ConfigRole {
    public static RM_Config.Role GetConfigRole( byte id ) {
        foreach ( RM_Config.Role i in RM_Config.roles ) {
            if ( i.id == id ) {
                return i;
            }
        }
        return null;
    }

    public static RM_GlobalData.RoleInfo GetRole( byte id ) {
        for(int i=0; i<RM_GlobalData.roleInfos.Length; i++) {
            if ( RM_GlobalData.roleInfos[i].roleId == id ) {
                return RM_GlobalData.roleInfos[i];
            }
        }
        // If nothing matches, the result is a default-constructed RoleInfo rather than null.
        return new RM_GlobalData.RoleInfo();
    }
    
    /// <summary>
    /// Sets the pet on the first role with this id; an unknown roleId changes nothing.
    /// </summary>
    public static void setRolePet( byte roleId, byte petId, byte petLevel ) {
        for(int i=0; i<RM_GlobalData.roleInfos.Length; i++) {
            if ( RM_GlobalData.roleInfos[i].roleId == roleId ) {
                RM_GlobalData.roleInfos[i].petId = petId;
                RM_GlobalData.roleInfos[i].petLevel = petLevel;
                return;
            }
        }
    }
}
