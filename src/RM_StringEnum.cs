/*
 * Maps a StringEnum value to its configured text by matching its ushort value in
 * RM_Config.charStrings, returning "unknown" when there is no match.
 */
using UnityEngine;

public class RM_StringEnum {
    public static string text( StringEnum _enum ) {
        foreach( RM_Config.CharString i in RM_Config.charStrings ) {
            if ( i.id == (ushort)_enum ) {
                return ( i.characterString );
            }
        }
        return "unknown";
    }
}
