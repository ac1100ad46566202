/*
 * Drives the upgrade panel, the achievements list and the hero and gem shop through their UI
 * paths, then checks the texts, the coins and what is saved. Shop holds the path prefix shared by
 * the shop controls. Billing calls are only printed, so the test itself sends the PaymentCallback
 * message that completes a purchase. The last test takes a trial hero between runs and checks that
 * it spawns in the next run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    const string Shop = "Canvas/MenuUI/Shop/";

    [Fact]
    public void UpgradeShowsLevelAndPriceAndBuyingTakesCoinsAndSaves()
    {
        // Range level 1 costs 200 and level 2 costs 300. Buying spends the 200, saves level 2 and
        // 800 coins, and records the paid price under RANGE_RPICE.
        LaunchWith(p => p.playerCoins = 1000);
        Click("Canvas/UpGrade/RANGE");
        Assert.Equal("RANGE <color=#00FF00>[1]</color>", Text("Canvas/UpGrade/Title"));
        Assert.Equal("Attack range increased <color=#CCBC00>5%</color>", Text("Canvas/UpGrade/Desc"));
        Assert.Equal("200", Text("Canvas/UpGrade/UpGradeBtn/Icon/Text"));
        Click("Canvas/UpGrade/UpGradeBtn");
        Assert.Equal("RANGE <color=#00FF00>[2]</color>", Text("Canvas/UpGrade/Title"));
        Assert.Equal("300", Text("Canvas/UpGrade/UpGradeBtn/Icon/Text"));
        Assert.Equal("800", Text("Canvas/UpGrade/Coins"));
        Assert.Equal(2, SavedPlayer().playerDisatanceLevel);
        Assert.Equal(800, SavedPlayer().playerCoins);
        Assert.Contains("String _|_ RANGE_RPICE _|_ 200", Saved);
    }

    [Fact]
    public void AchievementReachedShowsBannerAndBadgeAndClaimPays()
    {
        // With exactly 200 coins, the first upgrade completes the "Upgrade 1 times" achievement
        // and shows a banner. After a relaunch the menu button shows its Active badge until the
        // list is opened.
        LaunchWith(p => p.playerCoins = 200);
        Click("Canvas/UpGrade/UpGradeBtn");
        Wait(0.3f);
        Assert.Equal("Upgrade <color=#00FF00>1</color> times completed!", Text("Canvas/GameMessage/Text"));
        Relaunch();
        Assert.True(Shown("Canvas/MenuUI/AchievementBtn/Active"));
        Click("Canvas/MenuUI/AchievementBtn");
        Wait(0.1f);
        Assert.True(Shown("Canvas/MenuUI/AchievementBtn/Default"));
        var scroll = GameObject.Find("Canvas/MenuUI/Achievements/List/Scroll").transform;
        Assert.Equal(20, scroll.Find("InProgress").childCount);
        Assert.Equal("Upgrade <color=#00FF00>1</color> times", Text("Canvas/MenuUI/Achievements/List/Scroll/Claim/AchievementItem(Clone)/Desc"));
        // Claiming pays 100, leaving 100 coins. A second later the item has moved from Claim to
        // Completed, and the 10-upgrade achievement shows 1 / 10 = 0.1 progress.
        Click("Canvas/MenuUI/Achievements/List/Scroll/Claim/AchievementItem(Clone)/Claim");
        Assert.Equal(100, SavedPlayer().playerCoins);
        Assert.Equal("100", Text("Canvas/MenuUI/Coins"));
        Wait(1.1f);
        Assert.Equal(0, scroll.Find("Claim").childCount);
        Assert.Equal(1, scroll.Find("Completed").childCount);
        var next = scroll.Find("InProgress").GetComponentsInChildren<AchievementItem>().Single(i => i.achievementDesc.text == "Upgrade <color=#00FF00>10</color> times");
        Assert.Equal(0.1f, next.achievementProgress.fillAmount, 3);
    }

    [Fact]
    public void ShopBrowsesSelectsTrialsByVideoAndBuysThroughBilling()
    {
        // Hero 0 is owned and selected, so Select is disabled and Left is hidden at the start of
        // the list. Hero 1 unlocks at 200 m, and hero 2 is bought for $1.99.
        Launch();
        Click("Canvas/MenuUI/ShopBtn");
        Wait(0.1f);
        Assert.Equal("HERO SELECT", Text(Shop + "Title"));
        Assert.Equal("Lantern Boy", Text(Shop + "Name"));
        Assert.Equal("SELECTED", Text(Shop + "Select/Text"));
        Assert.Equal(Shop + "Select is not interactable", Host.Click(Shop + "Select"));
        Assert.False(Shown(Shop + "Left"));
        Click(Shop + "Right");
        Wait(0.4f);
        Assert.Equal("Torch Girl", Text(Shop + "Name"));
        Assert.Equal("Rare", Text(Shop + "Quality"));
        Assert.Equal("Reached 200 m", Text(Shop + "Lock/Condition/Text"));
        Click(Shop + "Right");
        Wait(0.4f);
        Assert.Equal("$ 1.99", Text(Shop + "Lock/Buy/Text"));
        Assert.False(Shown(Shop + "Lock/Condition"));
        // Buying only prints the billing call and saves nothing, so the hero array stays "0#".
        Assert.Contains("pay(\"com.example.game.hero2\", \"Shop\")", Printed(() => { Click(Shop + "Lock/Buy"); Wait(0.1f); }));
        Assert.Equal("0#", SavedPlayer().playerHeroArray);
        Click(Shop + "Lock/Trial");
        Wait(0.1f);
        Assert.Equal(2, GlobalVariable.trial.heroTrialIndex);
        Assert.True(Shown(Shop + "Lock/Trialed"));

        // What the billing would answer once paid: test code alone.
        GameObject.Find("EventListener").SendMessage("PaymentCallback", "Shop");
        // After the callback, hero 2 is added to the "#"-separated array and becomes the selected
        // hero.
        Assert.Equal("0#2#", SavedPlayer().playerHeroArray);
        Assert.Equal("SELECTED", Text(Shop + "Select/Text"));

        // The gem tab reuses the same controls with its own title and list; one step right reaches
        // the second gem, whose trial sets gemTrialIndex to 1.
        Click(Shop + "GemTab");
        Assert.Equal("GEM SELECT", Text(Shop + "Title"));
        Assert.Equal("White Gem", Text(Shop + "Name"));
        // The Trial button, off while the trialed hero was on show, works again for a gem.
        Click(Shop + "Right");
        Wait(0.4f);
        Click(Shop + "Lock/Trial");
        Wait(0.1f);
        Assert.Equal(1, GlobalVariable.trial.gemTrialIndex);
        // Back closes the shop and restores the menu music.
        Click(Shop + "Back");
        Assert.False(Shown("Canvas/MenuUI/Shop"));
        Assert.Equal("menuBGM", SoundManage.Instance.bgm.clip.name);
    }

    [Fact]
    public void TrialHeroTakenAfterARunIsTheHeroOfTheNextRun()
    {
        // Each loop ends a run without reviving and collects the reward. It then takes hero 1 and
        // later hero 2 on trial by stepping right that many times. Both the menu preview and the
        // next run use the trial hero in place of Hero0.
        Launch();
        Click("Canvas/MenuUI/Play");
        for (int hero = 1; hero <= 2; hero++)
        {
            Die();
            Wait(3.2f);
            Click("Canvas/GameUI/SaveMe/Close");
            Wait(2.5f);
            Click("Canvas/GameUI/Settlement/Panel/Collect");
            Wait(2);
            Click("Canvas/MenuUI/ShopBtn");
            for (int i = 0; i < hero; i++)
            {
                Click(Shop + "Right");
                Wait(0.4f);
            }
            Click(Shop + "Lock/Trial");
            Wait(0.1f);
            Click(Shop + "Back");
            Assert.True(Shown("Canvas/MenuUI/HeroShow/Hero" + hero));
            Click("Canvas/MenuUI/Play");
            Wait(0.1f);
            Assert.True(Shown("Hero" + hero + "(Clone)"));
            Assert.False(Shown("Hero0(Clone)"));
        }
    }
}
