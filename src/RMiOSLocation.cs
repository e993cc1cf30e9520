/*
 * Asks the channel SDK for the device location and, on a successful SDK callback, parses that
 * callback's extra data as JSON into City and Province and sets located.
 */
using LitJson;

/// <summary>
/// 定位：向渠道SDK请求位置，记下返回的城市和省份。
/// The concert rank panel polls <c>located</c> after GetLocation.
/// </summary>
public class RMiOSLocation
{
	public static RMiOSLocation singleLocation = new RMiOSLocation();

	public bool located = false;
	public string City;
	public string Province;

	public void GetLocation(bool first)
	{
		located = false;
		// Removing before adding keeps locationCallback subscribed only once, however often
		// GetLocation runs.
		RM_Common.SDKInvoker.EventSdkCallback -= locationCallback;
		RM_Common.SDKInvoker.EventSdkCallback += locationCallback;
		RM_Common.SDKInvoker.doGetLocation();
	}

	void locationCallback(ChannelSDK.SdkCallbackErrCode _errcode, string _errmsg, string _extraData)
	{
		// A failed callback leaves located false, so a poller of located keeps waiting.
		if (_errcode != ChannelSDK.SdkCallbackErrCode.CallbackSuccess)
			return;
		LocationResult result = JsonMapper.ToObject<LocationResult>(_extraData);
		City = result.City;
		Province = result.Province;
		located = true;
	}
}

/// <summary>
/// SDK返回的定位结果
/// </summary>
public class LocationResult
{
	public string City;
	public string Province;
}
