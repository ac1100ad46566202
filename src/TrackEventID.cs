/*
 * Identifiers for tracked events: ad displays, purchases, first death and exit measurements, and
 * game starts.
 */
using UnityEngine;

    public enum TrackEventID {
        Interstitial_show,
        Reward_video_show,
        Reward_video_completed,
        InAppPurchase_Click,
        InAppPurchase_completed,
        First_Dead_Meter,
        First_Exit_Meter,
        First_Exit_Time,
        GameStartTimes,
    };
