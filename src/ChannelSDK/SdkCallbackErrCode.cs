namespace ChannelSDK
{
	/// <summary>
	/// Result passed to sdkCallback by the channel SDK callbacks.
	/// </summary>
	public enum SdkCallbackErrCode
	{
		CallbackSuccess = 0,
		CallbackError_Cancel,
		CallbackError_Other
	}
}
