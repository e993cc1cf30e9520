// TEMPORARY shells (gameplay components and dialogs)
using UnityEngine;
public class RM_Item : RM_Coin {}
public class Dialog : MonoBehaviour {}
public class RM_Tutorial_RunManager : MonoBehaviour {}
public class RM_ScreenCleaner : MonoBehaviour {}
public class RM_RoadBuilder : MonoBehaviour {}
public class RM_ReSpawnTrigger : MonoBehaviour {}
public class RM_NPC : MonoBehaviour {}
