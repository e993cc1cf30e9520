// TEMPORARY shells (enums and constant holders)
public enum TutorialTextEnum {}
public enum StringEnum {}
public enum StoreGoodsType {}
public enum SdkType {}
public enum SMSType {}
public enum DetialSdkType {}
namespace ChannelSDK { public enum SdkCallbackErrCode { CallbackSuccess, CallbackError_Cancel, CallbackError_Other } }
