/*
 * Wraps calls from Unity into the Android activity for leaderboards, purchases and analytics. On
 * any other platform each static method makes no call into Java. On Android it fetches the current
 * activity from UnityPlayer and calls a Java method by name with string arguments. The dictionary
 * overload of TrackEvent builds its payload on every platform, before the platform check.
 */
using System.Collections.Generic;
using UnityEngine;

public class NativeInterface : MonoBehaviour
{
    #region Common

    public static void ShowRank()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The activity is looked up again on each call rather than cached.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowLeaderboards");
        }
    }

    public static void SubmitScore(string score)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Java method names are passed as strings, so "SumbitScore" and the others must match
            // the activity's methods exactly, including case and spelling.
            jo.Call("SumbitScore", score);
        }
    }

    #endregion

    #region Payment

    public static void BuyProduction(string productId, string paymentMsg)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("pay", productId, paymentMsg);
        }
    }

    public static void QueryProduction()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("queryOrder");
        }
    }

    public static void TrackEventForAdjustNoAds(string productPrice)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("TrackRemoveAds", productPrice);
        }
    }

    public static void TrackEventForAdjustIAB(string productPrice)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("TrackIAB", productPrice);
        }
    }

    public static void TrackPayment(string price, string item_name)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("TrackPayment", price, item_name);
        }
    }

    public static void TrackEvent(TrackEventID eventId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The enum member's name, not its numeric value, is sent as the event ID.
            jo.Call("TrackEvent", eventId.ToString());
        }
    }

    public static void TrackEvent(TrackEventID eventId, Dictionary<string, string> eventInfo)
    {
        string tempInfo = string.Empty;

        // Each pair becomes a key=value line. For VideoType SaveMe and Extra 1, the payload is
        // "VideoType=SaveMe" and "Extra=1" joined by a newline, and an empty dictionary gives an
        // empty string.
        foreach (KeyValuePair<string, string> valuePair in eventInfo)
        {
            // A value holding '=' or a newline would break the line format, but it is only logged
            // and still appended; keys are not checked.
            if (valuePair.Value.ToString().Contains("=") || valuePair.Value.ToString().Contains("\n"))
            {
                Debug.LogError($"Event {eventId} contains illegal character");
            }

            tempInfo += valuePair.Key + "=" + valuePair.Value + "\n";
        }

        // Strips the separator after the last pair. TrimEnd removes every trailing newline, so one
        // at the end of the final value goes too.
        tempInfo = tempInfo.TrimEnd('\n');

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("TrackEvent", eventId.ToString(), tempInfo);
        }
    }
    #endregion
}
