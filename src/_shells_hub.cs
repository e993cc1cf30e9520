// TEMPORARY shells (hub, network, SDK)
using UnityEngine;
public class RM_Common : MonoBehaviour {}
public class RM_NetworkManager { public delegate void ReceivePacket(int state, byte[] content); }
namespace ChannelSDK { public interface RM_ISdkInvokerInter {} public interface IChannelSDKCallBack {} public delegate void sdkCallback(SdkCallbackErrCode c, string m, string d); public enum SdkCallbackErrCode {} public interface RM_ISdkInvoker {} }
public class Paisheng360 {}
public class LocationResult {}
