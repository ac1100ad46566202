/*
 * Two tests: one plays with the help unseen and checks which how-to-play steps pause the game,
 * their 5-second locks and the order they are saved in; the other captures console output to check
 * that native and video calls reach the activity only on Android.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelpAndNativeTests : GameTest
{
    const string Help = "Canvas/HowToPlay/";

    [Fact]
    public void HowToPlayStepsShowOnceWithTheirCountdownsAndAreSaved()
    {
        // Without helpSeen, Launch leaves howToPlayIndex as launched, so the help steps appear.
        Launch(helpSeen: false);
        Click("Canvas/MenuUI/Play");
        Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Continue in 5 seconds", Text(Help + "Step0/OK/Text"));
        // Host.Click is called directly because it returns a reason while the button is locked,
        // which Click would reject.
        Assert.Equal(Help + "Step0/OK is not interactable", Host.Click(Help + "Step0/OK"));
        Wait(6);
        Assert.Equal("OK", Text(Help + "Step0/OK/Text"));
        Click(Help + "Step0/OK");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/HowToPlay"));
        // Each step is appended to HELP_STATUS in the order seen: 0, then 02, then 021.
        Assert.Contains("String _|_ HELP_STATUS _|_ 0", Saved);

        Host.Execute("press");
        Wait(2.2f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(Help + "Step2"));
        Host.Execute("release");
        Wait(6);
        Click(Help + "Step2/OK");
        Wait(0.1f);
        Assert.Contains("3", Text(Help + "ReadyText"));
        Wait(4.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/HowToPlay"));
        Assert.Contains("String _|_ HELP_STATUS _|_ 02", Saved);

        Click("Canvas/GameUI/Meter/PauseBtn");
        Wait(0.3f);
        Click("Canvas/GameUI/Pause/Panel/Menu");
        Wait(0.3f);
        Assert.True(Shown(Help + "Step1"));
        // Unlike Step0 and Step2, Step1 on the way back to the menu leaves the game running.
        Assert.Equal(1, Time.timeScale);
        Wait(6);
        Click(Help + "Step1/OK");
        Assert.Contains("String _|_ HELP_STATUS _|_ 021", Saved);
        Relaunch(helpSeen: false);
        Click("Canvas/MenuUI/Play");
        // Though helpSeen is false, no step shows after Relaunch, so the save alone marks them
        // seen.
        Assert.False(Shown("Canvas/HowToPlay"));
    }

    [Fact]
    public void NativeCallsReachTheActivityAndVideoAnswersComeBack()
    {
        Launch();
        string printed = Printed(() =>
        {
            NativeInterface.ShowRank();
            NativeInterface.SubmitScore("120");
            NativeInterface.BuyProduction("com.example.game.hero2", "Shop");
            NativeInterface.QueryProduction();
            NativeInterface.TrackEventForAdjustNoAds("2.99");
            NativeInterface.TrackEventForAdjustIAB("1.99");
            NativeInterface.TrackPayment("1.99", "Sun Knight");
            NativeInterface.TrackEvent(TrackEventID.GameStartTimes);
            NativeInterface.TrackEvent(TrackEventID.First_Dead_Meter, new Dictionary<string, string> { { "DeadMeter", "5" }, { "Level", "1" } });
            ADInterface.ShowVideoAD("FreeCoins");
            // Waiting inside Printed also captures the video answer sent back through
            // UnitySendMessage and the reward event after it.
            Wait(0.1f);
        });
        // A dictionary argument prints as key=value lines: DeadMeter 5 and Level 1 give
        // DeadMeter=5 and Level=1 joined by a newline.
        foreach (var call in new[] { "ShowLeaderboards()", "SumbitScore(\"120\")", "pay(\"com.example.game.hero2\", \"Shop\")", "queryOrder()",
            "TrackRemoveAds(\"2.99\")", "TrackIAB(\"1.99\")", "TrackPayment(\"1.99\", \"Sun Knight\")", "TrackEvent(\"GameStartTimes\")",
            "TrackEvent(\"First_Dead_Meter\", \"DeadMeter=5\nLevel=1\")", "UnitySendMessage(EventListener, VideoCallback, FreeCoins)",
            "TrackEvent(\"Reward_video_completed\", \"VideoType=FreeCoins\")" })
            Assert.Contains("[activity] " + call, printed);

        // Application.platform is static and ResetState leaves it alone, so it is set back to
        // Android for the tests that follow.
        Application.platform = RuntimePlatform.WindowsEditor;
        Assert.DoesNotContain("[activity]", Printed(() => NativeInterface.ShowRank()));
        Application.platform = RuntimePlatform.Android;
    }
}
