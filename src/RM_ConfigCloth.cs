/*
 * Static lookups over the configured cloth tables and over the mutable cloth unlock list in
 * RM_GlobalData. Config queries scan RM_Config.clothes or clothupdates linearly and return the
 * first match. SetClothState writes to and grows RM_GlobalData.clothesULock, and GetClothState and
 * GetUnlockCloth read from it.
 */
using System;
using System.Collections.Generic;

public class RM_ConfigCloth {
    /// <summary>
    /// Unlocked is an alias of Available, so both are 0 and Lock is 1; the clothState byte stored
    /// in clothesULock uses the opposite numbering, 1 for available.
    /// </summary>
    public enum State {
        Available = 0,
        Lock,
        Unlocked = Available
    }

    public static List<RM_Config.Cloth> GetAllConfigCloths( byte roleId ) {
        List<RM_Config.Cloth> list = new List<RM_Config.Cloth>();
        foreach ( RM_Config.Cloth i in RM_Config.clothes ) {
            if ( i.charID == roleId ) {
                list.Add( i );
            }
        }
        return list;
    }

    public static RM_Config.Cloth GetConfigCloth( byte clothId ) {
        foreach ( RM_Config.Cloth i in RM_Config.clothes ) {
            if ( i.id == clothId ) {
                return i;
            }
        }
        return null;
    }
    
    public static RM_GlobalData.ClothULock GetUnlockCloth( byte clothId ) {
        foreach ( RM_GlobalData.ClothULock i in RM_GlobalData.clothesULock ) {
            if ( i.clothId == clothId ) {
                return i;
            }
        }
        // When no entry matches, the result is a freshly constructed ClothULock rather than null,
        // so callers cannot detect absence with a null check.
        return new RM_GlobalData.ClothULock();
    }
    
    public static RM_Config.ClothUpdate GetClothUpdate( byte roleId, byte clothId, byte clothLevel ) {
        foreach ( RM_Config.ClothUpdate i in RM_Config.clothupdates ) {
            if ( i.roleId == roleId && i.clothId == clothId && i.level == clothLevel ) {
                return i;
            }
        }
        return new RM_Config.ClothUpdate();
    }
    
    /// <summary>
    /// Any entry in clothesULock counts as available, whatever its stored clothState; cloth 0 is
    /// available even without an entry.
    /// </summary>
    public static State GetClothState( byte clothId ) {
        foreach( RM_GlobalData.ClothULock i in RM_GlobalData.clothesULock ) {
            if ( i.clothId == clothId ) {
                return State.Available;
            }
        }
        return clothId == 0 ? State.Available : State.Lock;
    }
    
    public static void SetClothState( byte clothId, State state ) {
        for(int i=0; i<RM_GlobalData.clothesULock.Length; i++) {
            if ( RM_GlobalData.clothesULock[i].clothId == clothId ) {
                RM_GlobalData.clothesULock[i].clothState = (byte)(state==State.Available ? 1 : 0);
                return;
            }
        }
        
        // With no entry yet, the list grows by one and the new cloth goes at the end: a length of
        // 3 becomes 4 and index 3 is filled. An empty list gets a fresh one-element array instead.
        int n = RM_GlobalData.clothesULock.Length;
        if ( n>0 ) {
            Array.Resize( ref RM_GlobalData.clothesULock, n + 1 );
        }
        else {
            RM_GlobalData.clothesULock = new RM_GlobalData.ClothULock[1];
        }
        n = RM_GlobalData.clothesULock.Length - 1;
        RM_GlobalData.clothesULock[n].clothId = clothId;
        RM_GlobalData.clothesULock[n].clothState = (byte)(state==State.Available ? 1 : 0);
    }
}
