// TEMPORARY shells (to be replaced by the plug-in stand-ins)
using UnityEngine;
public class UniWebView : MonoBehaviour {}
public enum UniWebViewOrientation {}
public struct UniWebViewEdgeInsets {}
namespace SmoothMoves { public class BoneAnimation : MonoBehaviour {} public class UserTriggerEvent {} }
public class SkeletonAnimation : MonoBehaviour {}
namespace Spine { public class Bone {} }
public class TDGAAccount {}
namespace cn.sharesdk.unity3d { public enum ResponseState {} public enum PlatformType {} }
namespace JPush { public class JPushBinding {} }
