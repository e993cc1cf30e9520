/*
 * Component holding id, type, actId and step, hidden from the Inspector.
 */
using UnityEngine;

public class RM_Activity_Reward : MonoBehaviour
{
    [HideInInspector]
    public int id;
    [HideInInspector]
    public byte type;
    [HideInInspector]
    public byte actId;
    [HideInInspector]
    public byte step;

}
