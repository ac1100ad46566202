/*
 * Rewarded videos and interstitials through the Android activity, called the way NativeInterface
 * calls it. The activity answers a video through EventListener.VideoCallback. Elsewhere than on
 * Android no video is ready and nothing is shown.
 */
using UnityEngine;

public class ADInterface
{
    public static bool GetVideoAdStatus()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return jo.Call<bool>("GetVideoAdStatus");
        }
        return false;
    }

    public static void ShowVideoAD(string videoType)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowVideoAD", videoType);
            NativeInterface.TrackEvent(TrackEventID.Reward_video_show);
        }
    }

    /// <summary>
    /// Shown only while ads are on, so Remove Ads stops them.
    /// </summary>
    public static void ShowInterstitial()
    {
        if (GlobalVariable.adStatus && Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowInterstitial");
            NativeInterface.TrackEvent(TrackEventID.Interstitial_show);
        }
    }
}
