/*
 * Finds a pet's config by scanning RM_Config.pets, or reads player pet data by indexing
 * RM_GlobalData.mypet.
 */
using UnityEngine;

public class RM_ConfigPet {
    public static RM_Config.Pet GetConfigPet( byte id ) {
        foreach ( RM_Config.Pet i in RM_Config.pets ) {
            if ( i.id == id ) {
                return i;
            }
        }
        return null;
    }

    public static RM_GlobalData.Pet GetPet( byte id ) {
        return RM_GlobalData.mypet[id];
    }
}
