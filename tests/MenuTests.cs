/*
 * Menu flows from the loading screen on, driven by clicks, keys and host pause and resume
 * commands. Save data is seeded through LaunchWith and Relaunch, or by rewriting the save file's
 * text, and each test checks shown texts, which objects are on screen and the lines written to the
 * save.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LoadingScreenRisesToAHundredAndStartOpensTheGame()
    {
        // Host.Start without Launch, so the loading screen can be read before Start is clicked.
        Host.Start(SaveFolder);
        var logo = GameObject.Find("Canvas/Logo").GetComponent<Logo>();
        Wait(0.5f);
        // For example "Loading...37%" becomes 37.
        int early = int.Parse(Text("Canvas/Logo/Progress/ProgressText").Replace("Loading...", "").TrimEnd('%'));
        Assert.InRange(early, 1, 99);
        Assert.False(Shown("Canvas/Logo/Start"));
        // 2.5 s in all, the same wait Launch uses before it clicks Start.
        Wait(2);
        Assert.Equal("Loading...100%", logo.progressText.text);
        Assert.Equal(1f, logo.progressBar.fillAmount);
        Click("Canvas/Logo/Start");
        Wait(0.1f);
        Assert.True(Shown("Canvas/MenuUI/Play"));
        Assert.False(Shown("Canvas/Logo"));
    }

    [Fact]
    public void MainMenuShowsTheSavedPlayer()
    {
        // LaunchWith saves these values and relaunches, so the menu shows what it reads back from
        // the save; 1500 coins show as 1.50K.
        LaunchWith(p => { p.playerCoins = 1500; p.gameMeter = 450; p.playerHeroIndex = 1; });
        Assert.Equal("1.50K", Text("Canvas/MenuUI/Coins"));
        Assert.Equal("450 m", Text("Canvas/MenuUI/BestMeter"));
        Assert.Equal("200 / Min", Text("Canvas/MenuUI/OfflineMinMoney"));
        // With ads still on, NoAds shows and Rank is hidden;
        // RemoveAdsAsksBillingAndOncePaidHidesNoAds sees them swap once paid.
        Assert.True(Shown("Canvas/MenuUI/NoAds"));
        Assert.False(Shown("Canvas/MenuUI/Rank"));
        Assert.True(Shown("Canvas/MenuUI/AchievementBtn/Default"));
        Assert.True(Shown("Canvas/MenuUI/ShopBtn/Default"));
        Assert.True(Shown("Canvas/MenuUI/HeroShow/Hero1"));
        Assert.False(Shown("Canvas/MenuUI/HeroShow/Hero0"));
        Assert.Single(new[] { "BgEffect0", "BgEffect1" }, e => Shown("Canvas/MenuUI/" + e));
    }

    [Fact]
    public void BackKeyTogglesTheExitDialogAndExitSavesAndQuits()
    {
        Launch();
        // F12 and Escape both open the exit dialog.
        Host.Execute("key F12");
        Wait(0.3f);
        Assert.True(Shown("Canvas/MenuUI/Exit/ExitPanel"));
        Click("Canvas/MenuUI/Exit/ExitPanel/Cancel");
        Wait(0.3f);
        Assert.False(Shown("Canvas/MenuUI/Exit"));
        Host.Execute("key Escape");
        Wait(0.3f);
        string printed = Printed(() => Click("Canvas/MenuUI/Exit/ExitPanel/Exit"));
        // DeadMeter is 0 because no run has been played.
        Assert.Contains("TrackEvent(\"First_Exit_Meter\", \"DeadMeter=0\")", printed);
        Assert.True(Engine.QuitRequested);
        Assert.Contains("Boolean _|_ FIRST_EXIT _|_ True", Saved);
        Assert.Contains("String _|_ OFFLINE_TIME", Saved);
    }

    [Fact]
    public void OfflineBonusPaysPerMinuteAndAVideoTriplesIt()
    {
        Launch();
        // Save entries are separated by a _|_ line; only OFFLINE_TIME is rewritten, ten minutes
        // back, in the invariant culture so its form does not depend on the machine.
        File.WriteAllText(SaveFile, string.Join("\n_|_\n", Saved.Split("\n_|_\n").Select(e =>
            e.StartsWith("String _|_ OFFLINE_TIME") ? "String _|_ OFFLINE_TIME _|_ " + DateTime.Now.AddMinutes(-10).ToString(CultureInfo.InvariantCulture) : e)));
        Relaunch();
        // Ten minutes give 50 coins, 5 a minute, and Triple offers 3 × 50 = 150.
        Assert.Equal("50", Text("Canvas/MenuUI/OffLineBouns/Panel/RewardCoins"));
        Assert.Equal("150", Text("Canvas/MenuUI/OffLineBouns/Panel/Triple/Text"));
        Click("Canvas/MenuUI/OffLineBouns/Panel/Triple");
        Wait(0.6f);
        // After the video Triple shows its Block child and Claim carries the tripled 150.
        Assert.True(Shown("Canvas/MenuUI/OffLineBouns/Panel/Triple/Block"));
        Assert.Equal("150", Text("Canvas/MenuUI/OffLineBouns/Panel/Claim/Text"));
        Click("Canvas/MenuUI/OffLineBouns/Panel/Claim");
        Wait(2);
        Assert.False(Shown("Canvas/MenuUI/OffLineBouns"));
        Assert.Equal(150, SavedPlayer().playerCoins);
        Assert.Equal("150", Text("Canvas/MenuUI/Coins"));

        Host.Execute("pause");
        // Written between pause and resume, so the bonus shown on resume comes from it: six
        // minutes at 5 a minute give 30.
        GameData.SetString(GameKey.OFFLINE_TIME.ToString(), DateTime.Now.AddMinutes(-6).ToString(CultureInfo.InvariantCulture));
        Host.Execute("resume");
        Wait(0.5f);
        Assert.Equal("30", Text("Canvas/MenuUI/OffLineBouns/Panel/RewardCoins"));
    }

    [Fact]
    public void DistanceUnlockShowsThePopupInTheMenuAndUseEquipsIt()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        // Plays for up to 400 s, stopping once level 3 is reached.
        Play(400, () => GlobalVariable.currentGameLevel == 3);
        Wait(0.4f);
        Assert.Equal("New Gem Unlock", Text("Canvas/GameEvent/Text"));
        Click("Canvas/GameUI/Meter/PauseBtn");
        Wait(0.3f);
        Click("Canvas/GameUI/Pause/Panel/Menu");
        Wait(0.3f);
        var unlock = GameObject.Find("Canvas/MenuUI/Unlock").GetComponent<Unlock>();
        // The popup shows the hero first; the first Use moves it to the gem and the second closes
        // it, leaving both saved as index 1.
        Assert.Equal("HeroIcon1", unlock.icon.sprite.name);
        Click("Canvas/MenuUI/Unlock/Panel/Use");
        Wait(0.3f);
        Assert.Equal("GemIcon1", unlock.icon.sprite.name);
        Click("Canvas/MenuUI/Unlock/Panel/Use");
        Wait(0.3f);
        Assert.False(Shown("Canvas/MenuUI/Unlock"));
        Assert.Equal(1, SavedPlayer().playerJewelIndex);
        Assert.Equal(1, SavedPlayer().playerHeroIndex);
        Assert.True(Shown("Canvas/MenuUI/HeroShow/Hero1"));
        Assert.True(Shown("Canvas/MenuUI/ShopBtn/Active"));
        Click("Canvas/MenuUI/ShopBtn");
        Click("Canvas/MenuUI/Shop/Back");
        Assert.True(Shown("Canvas/MenuUI/ShopBtn/Default"));
        Assert.False(Shown("Canvas/MenuUI/ShopBtn/Active"));
    }

    [Fact]
    public void FreeCoinsVideoPaysTheFreeReward()
    {
        Launch();
        Click("Canvas/MenuUI/FreeCoinsBtn");
        Wait(0.3f);
        Assert.Equal("Watch a video for 200 coins", Text("Canvas/MenuUI/FreeCoins/Panel/RewardContent"));
        Click("Canvas/MenuUI/FreeCoins/Panel/GetReward");
        // GameTest sets videoReady, so a video is available and 0.1 s later the 200 coins are
        // saved.
        Wait(0.1f);
        Assert.Equal(200, SavedPlayer().playerCoins);
        Assert.Equal("200", Text("Canvas/MenuUI/Coins"));
        Wait(2.5f);
        Assert.False(Shown("Canvas/MenuUI/FreeCoins"));
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndSaveThem()
    {
        Launch();
        Click("Canvas/MenuUI/SettingBtn");
        Wait(0.3f);
        var sound = SoundManage.Instance;
        Click("Canvas/MenuUI/Setting/Panel/Music");
        Wait(0.4f);
        // Music off stops the background music and moves its switch to x 60; turning it on again
        // plays menuBGM.
        Assert.False(sound.bgm.isPlaying);
        Assert.Equal(60, GameObject.Find("Canvas/MenuUI/Setting/Panel/Music").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Contains("Boolean _|_ MUSIC _|_ False", Saved);
        Click("Canvas/MenuUI/Setting/Panel/Sound");
        Wait(0.4f);
        Assert.Contains("Boolean _|_ SOUND _|_ False", Saved);
        // With sound off, Crit prints no audio effect line.
        Assert.DoesNotContain("[audio] effect", Printed(() => sound.Crit()));
        Click("Canvas/MenuUI/Setting/Panel/Music");
        Wait(0.4f);
        Assert.True(sound.bgm.isPlaying);
        Assert.Equal("menuBGM", sound.bgm.clip.name);
        Click("Canvas/MenuUI/Setting/Panel/Close");
        Wait(0.3f);
        Assert.False(Shown("Canvas/MenuUI/Setting"));
    }

    [Fact]
    public void RemoveAdsAsksBillingAndOncePaidHidesNoAds()
    {
        Launch();
        string asked = Printed(() => { Click("Canvas/MenuUI/NoAds"); Wait(0.1f); });
        Assert.Contains("pay(\"com.example.game.noads\", \"NoAds\")", asked);
        // The payment answer printed here is Failed, so NoAds stays on screen.
        Assert.Contains("PaymentCallback, Failed", asked);
        Assert.True(Shown("Canvas/MenuUI/NoAds"));

        // What the billing would answer once paid: test code alone.
        GameObject.Find("EventListener").SendMessage("PaymentCallback", "NoAds");
        Assert.False(Shown("Canvas/MenuUI/NoAds"));
        Assert.True(Shown("Canvas/MenuUI/Rank"));
        Assert.Contains("Boolean _|_ AD_STATUS _|_ False", Saved);
        Click("Canvas/MenuUI/Play");
        Click("Canvas/GameUI/Meter/PauseBtn");
        Wait(0.3f);
        Click("Canvas/GameUI/Pause/Panel/Resume");
        Wait(4.5f);
        // After a resume and 4.5 s of play, pausing again asks for no interstitial once ads are
        // removed.
        Assert.DoesNotContain("ShowInterstitial", Printed(() => { Click("Canvas/GameUI/Meter/PauseBtn"); Wait(0.3f); }));
    }
}
