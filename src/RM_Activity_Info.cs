/*
 * Component storing a single step number on its GameObject.
 */
using UnityEngine;

public class RM_Activity_Info : MonoBehaviour
{
    public byte step;
}
