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

        Settlement_video_Showed,
        Settlement_video_Clicked,
        Settlement_video_closed,

        Settlement_Ads_Showed,
        Settlement_Ads_Clicked,

        Offline_video_Showed,
        Offline_video_closed,
        Offline_refresh,

        Menu_video_Showed,
        Menu_video_Clicked,
        Menu_video_closed,

        AutoCrit_video_Showed,
        AutoCrit_video_Clicked,
        AutoCrit_video_closed,

        SaveMe_video_Showed,
        SaveMe_video_Clicked,
        SaveMe_video_closed,

        PipChangePopup_appeared,

        BossPopup_show,
        BossPopup_fight,
        BossPopup_noThanks,
    };
