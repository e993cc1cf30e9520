/*
 * Linear lookups over RM_Config.items: one finds an item by ItemID and returns null when it is
 * absent, the other collects every item of a given kind into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RM_ConfigItem {
    public static RM_Config.Item GetConfigItem( byte id ) {
        foreach ( RM_Config.Item i in RM_Config.items ) {
            if ( i.ItemID == id ) {
                return i;
            }
        }
        return null;
    }
    
    public static List<RM_Config.Item> GetConfigItemsByType( byte type ) {
    	List<RM_Config.Item> list = new List<RM_Config.Item>();
        foreach ( RM_Config.Item i in RM_Config.items ) {
            // The kind is matched against autoUse, not Type.
            if ( i.autoUse == type  ) {
                list.Add( i );
            }
        }
        return list;
    }
}
