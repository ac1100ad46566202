/*
 * Turns string messages about finished reward videos and payments into calls on the scene's shop,
 * reward, offline-bonus and save components, and reports them to analytics through
 * NativeInterface. The component references are public fields set from outside, and each message
 * reaches only the handler that matches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventListener : MonoBehaviour
{
    [Header("Script")]
    public HeroChange shop;
    public FreeCoins freeCoins;
    public Settlement result;
    public OFFLineBouns offLineBouns;
    public SaveMe saveMe;

    // Use this for initialization
    private void Start()
    {}

    // Update is called once per frame
    private void Update()
    {}

    /// <summary>
    /// 观看视频回调，根据Activity Call发来的信息执行不同操作。
    /// </summary>
    private void VideoCallback(string message)
    {
        // Message strings must match exactly, including the spelling "Tiral"; an unknown message
        // calls no handler.
        switch(message)
        {
            case "FreeCoins":
                freeCoins.CoinsRewardCallBack();
                break;
            case "Tiral":
                shop.TrialCallBack();
                break;
            case "TripleCoins":
                result.RewardCallBack(true);
                break;
            case "JackPot":
                result.RewardCallBack(false);
                break;
            case "OffLineTriple":
                offLineBouns.OffLineRewardCallBack();
                break;
            case "SaveMe":
                saveMe.SaveMeCallBack();
                break;
            default:
                break;
        }

        // The completion event is sent for every message, unknown ones included, with the raw
        // message as VideoType.
        Dictionary<string, string> valuePairs = new Dictionary<string, string>();
        valuePairs.Add("VideoType", message);
        NativeInterface.TrackEvent(TrackEventID.Reward_video_completed, valuePairs);
    }

    /// <summary>
    /// 支付成功回调，根据Activity Call发来的信息执行不同操作。
    /// </summary>
    private void PaymentCallback(string message)
    {
        switch(message)
        {
            case "Shop":
                shop.PaymentCallBack();
                break;
            case "NoAds":
                // The flag is cleared before the save and menu refresh that follow, and the price
                // sent for tracking is the fixed string "2.99".
                GlobalVariable.adStatus = false;
                GameDataManger.SetAdStatus();
                GameManage.Instance.RefreshMenu();
                NativeInterface.TrackEventForAdjustNoAds("2.99");
                NativeInterface.TrackPayment("2.99", "Remove Ads");
                Dictionary<string, string> valuePairs = new Dictionary<string, string>();
                valuePairs.Add("ProductName", "Remove Ads"); 
                NativeInterface.TrackEvent(TrackEventID.InAppPurchase_completed, valuePairs);
                break;
            // A failed or unknown payment needs no action, and the Shop purchase is not reported
            // to analytics here.
            case "Failed":
                break;
            default:
                break;
        }
    }
}
