/// <summary>
/// Distribution channel of the build (SdkChoice.clientType, also sent in the packet header).
/// 0 is left unnamed: LoadingController treats an unset clientType like SDK360.
/// </summary>
public enum SdkType
{
	SDK360 = 1,
	SMS_SDK360,
	KUNLUN,
	IOS,
	YIDONGMM
}

/// <summary>
/// Sub-channel of a KUNLUN build, picked by SdkChoice from the PackageData text. The value is also
/// the row index into RM_Config.channelmanagers (Config/channelManager has one row per member).
/// </summary>
public enum DetialSdkType
{
	QIHOO = 0,
	KUNLUN,
	M4399,
	MI,
	OPPO,
	PPS,
	PPTV,
	UC,
	VIVO,
	ANZHI,
	BAIDU,
	DOWNJOY,
	HUAWEI,
	AM,
	COOLPAD,
	LENOVO,
	MZW,
	WDJ,
	EWAN,
	YOUKU
}

/// <summary>
/// Type of SdkChoice.smsType; no member is named anywhere.
/// </summary>
public enum SMSType
{
}
