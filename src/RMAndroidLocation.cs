using UnityEngine;
using LitJson;//json相关 

/// <summary>
/// Requests the player's location from the channel SDK and retries failed callbacks while a
/// once-per-second countdown is still running.
/// </summary>
public class RMAndroidLocation : MonoBehaviour {
    public bool located = false;
    public static RMAndroidLocation singleLocation = null;
    public LocationResult[] androidResult = null;
    public ChannelSDK.sdkCallback callback = null;
    private byte timer;

    void Start() {
        singleLocation = this;
        androidResult = new LocationResult[1];
        callback = new ChannelSDK.sdkCallback(locationCallback);
        RM_Common.SDKInvoker.EventSdkCallback += callback;
    }

    public void GetLocation() {
        singleLocation.located = false;
        RM_Common.SDKInvoker.doGetLocation();
        timer = RM_GlobalData.LOCATION_MAX_TIMER;
        // The countdown starts from RM_GlobalData.LOCATION_MAX_TIMER and first ticks after one
        // second.
        InvokeRepeating("TimerCalculation", 1, 1);
    }

    void TimerCalculation() {
        timer--;
        if (timer == 0) {
            CancelInvoke("TimerCalculation");
        }
    }

    public void locationCallback(ChannelSDK.SdkCallbackErrCode _errcode, string _errmsg, string _extraData) {
        Debug.Log(_errmsg);
        if (_errcode == ChannelSDK.SdkCallbackErrCode.CallbackSuccess) {
            singleLocation.located = true;
            // On success the parsed result replaces element 0 and the countdown stops.
            androidResult[0] = JsonMapper.ToObject<LocationResult>(_extraData);
            Debug.Log(androidResult[0].Province);
            if (timer != 0) {
                CancelInvoke("TimerCalculation");
            }
        }
        else {
            // Failed callbacks re-request only while the countdown is nonzero, so retries end once
            // it reaches zero.
            if (timer != 0) {
                RM_Common.SDKInvoker.doGetLocation();
            }
        }
    }
}
