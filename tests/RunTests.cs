/*
 * Plays full runs through the menu and game UI and checks what a run produces over time. It covers
 * distance and level-ups, waves and pickups, the power bar, boss fights, death and revive,
 * settlement, and pause. Spawned reports whether a SpawnPool holds a transform with the given
 * name, which lets several tests see what the game has placed. The timing asserts bracket each
 * event between a Wait that comes before it and one that comes after.
 */
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    static bool Spawned(PathologicalGames.SpawnPool pool, string name)
    {
        return pool.Any(t => t.name == name);
    }

    [Fact]
    public void ARunCountsMetersSendsWavesAndLevelsUpEveryTwoHundredMetres()
    {
        // A best of 30 m makes the BestLine marker appear. Distance grows at 2 m a second, so 12 s
        // shows 24 m.
        LaunchWith(p => p.gameMeter = 30);
        Click("Canvas/MenuUI/Play");
        Wait(0.1f);
        Assert.True(Shown("Hero0(Clone)"));
        Assert.True(Shown("ScenePiece(Clone)"));
        Assert.True(Spawned(GameManage.Instance.itemPool, "BestLine"));
        Assert.True(Spawned(GameManage.Instance.itemPool, "CheckPoint"));
        Play(12);
        Assert.Equal("24 m", Text("Canvas/GameUI/Meter/Current/Text"));
        Assert.True(Spawned(GameManage.Instance.enemyPool, "Monster"));
        Assert.True(Spawned(GameManage.Instance.itemPool, "Sprite"));
        Assert.True(Spawned(GameManage.Instance.itemPool, "Rune"));

        // Level 2 starts at 200 m. At that point the alien texture switches, and the per-kill
        // reward of 190 × 1.9f is saved as an invariant-culture string. Hero 1 is also added to
        // the saved hero array and announced 0.4 s later.
        Play(200, () => GlobalVariable.currentGameLevel == 2);
        Assert.False(GlobalVariable.isGameOver);
        Assert.Equal("200 m", Text("Canvas/GameUI/Meter/MeterText"));
        Assert.Equal("Alien1", GameManage.Instance.alien_material.mainTexture.name);
        Assert.Contains("String _|_ ENEMY_DEAD_REWARD _|_ " + (190 * (double)1.9f).ToString(CultureInfo.InvariantCulture), Saved);
        Assert.Contains("1#", SavedPlayer().playerHeroArray);
        Wait(0.4f);
        Assert.Equal("New Hero Unlock", Text("Canvas/GameEvent/Text"));
    }

    [Fact]
    public void HoldingDrainsThePowerBarToOverloadAndReleasingRefillsIt()
    {
        // At default levels, a held press drains the bar to 0.6–0.7 after 1 s and raises the
        // warning after about 2 s. By 3.1 s the bar is empty and the hero light is off.
        Launch();
        Click("Canvas/MenuUI/Play");
        var power = GameManage.Instance.power;
        Host.Execute("press");
        Wait(1);
        Assert.InRange(power.powerValue.fillAmount, 0.6f, 0.7f);
        Assert.False(power.warning.enabled);
        Wait(1.1f);
        Assert.True(power.warning.enabled);
        Assert.True(Shown("Canvas/GameUI/Power/RedLight"));
        Wait(1);
        Assert.Equal(0f, power.powerValue.fillAmount);
        var hero = GameObject.Find("Hero0(Clone)/Light").GetComponent<Light>();
        Assert.False(hero.enabled);
        // Once empty, the bar refills even while still held. A 1 s release brings it back to full
        // and clears the warning, and pressing again relights the hero.
        Wait(1.1f);
        Assert.True(power.powerValue.fillAmount > 0);
        Host.Execute("release");
        Wait(1);
        Assert.True(power.powerValue.fillAmount >= 1f);
        Assert.False(power.warning.enabled);
        Host.Execute("press");
        Assert.True(hero.enabled);
    }

    [Fact]
    public void KillsAndPickupsPayCoinsAndCount()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        // By the first sprite pickup at least one kill has happened, and the total stands at 20
        // coins, shown both in the +20 tip and in the coin counter.
        Play(30, () => GlobalVariable.achievement.achievement_sprite == 1);
        Assert.Contains("text   MessagePool/DeadTipsCoins/Coins: +20", Host.Screen());
        Assert.Equal(20, GlobalVariable.player.playerCoins);
        Assert.Equal("20", Text("Canvas/GameUI/Meter/CoinText"));
        Assert.True(GlobalVariable.achievement.achievement_kill > 0);
        // A rune grants either the super light or the coin feast, and either effect ends within
        // 10.5 s of further play.
        Play(30, () => GlobalVariable.achievement.achievement_rune == 1);
        Assert.True(Shown("Canvas/GameUI/Power/LightReward") || Shown("Canvas/GameUI/Power/CoinsReward"));
        Assert.True(GlobalVariable.superDamageStatus || GlobalVariable.coinsFeastStatus);
        Play(10.5f);
        Assert.False(GlobalVariable.superDamageStatus || GlobalVariable.coinsFeastStatus);
    }

    [Fact]
    public void BossComesAtEightyMetresAndItsDeathPaysAndTheRunGoesOn()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        // The boss fight starts at exactly 80 m. By 2.1 s later the camera has widened to 66
        // degrees and the fog has taken the boss colour.
        Play(60, () => GlobalVariable.isBossFight);
        Assert.Equal(80, (int)GameManage.Instance.GetMeter());
        Wait(2.1f);
        Assert.Equal(66, Camera.main.fieldOfView, 1);
        Assert.Equal(GameManage.Instance.bossFightFog, RenderSettings.fogColor);
        Assert.True(Spawned(GameManage.Instance.enemyPool, "Boss"));
        // Killing the boss brings the total to at least 250 coins. 3.1 s after the body shows, the
        // boss count rises, the fight ends, a Box appears and distance grows again.
        Play(20, () => GlobalVariable.player.playerCoins >= 250);
        Assert.True(Shown("EnemyPool/Boss/DeadBody"));
        Wait(3.1f);
        Assert.Equal(1, GlobalVariable.achievement.achievement_boss);
        Assert.False(GlobalVariable.isBossFight);
        Assert.True(Spawned(GameManage.Instance.itemPool, "Box"));
        Play(2);
        Assert.True(GameManage.Instance.GetMeter() > 80);
    }

    [Fact]
    public void AHeroRevivedInABossFightFightsTheBossAgain()
    {
        // Reviving during the boss fight keeps the boss, so it can still be killed and the run
        // continues with no settlement.
        Launch();
        Click("Canvas/MenuUI/Play");
        Play(60, () => GlobalVariable.isBossFight);
        Die();
        Wait(3.2f);
        Click("Canvas/GameUI/SaveMe/Watch");
        Wait(2.1f);
        Play(20, () => Shown("EnemyPool/Boss/DeadBody"));
        Wait(3.1f);
        Assert.Equal(1, GlobalVariable.achievement.achievement_boss);
        Assert.False(GlobalVariable.isGameOver);
        Assert.False(Shown("Canvas/GameUI/Settlement"));
    }

    [Fact]
    public void DeathOffersSaveMeOnceAndTheVideoRevives()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        Die();
        Wait(3.2f);
        // 3.2 s after death, the revive countdown reads 9 and the pause button is disabled.
        Assert.Equal("9", Text("Canvas/GameUI/SaveMe/CdTime"));
        Assert.Contains("button Canvas/GameUI/Meter/PauseBtn (not interactable)", Host.Screen());
        Click("Canvas/GameUI/SaveMe/Watch");
        Wait(0.1f);
        Assert.False(Shown("Canvas/GameUI/SaveMe"));
        Wait(2.1f);
        Assert.False(GlobalVariable.isGameOver);
        Assert.False(Spawned(GameManage.Instance.itemPool, "DeadLine"));
        Assert.DoesNotContain("PauseBtn (not interactable)", Host.Screen());
        // A second death skips SaveMe and goes straight to the settlement, so the revive offer
        // comes once per run.
        Die();
        Wait(3.2f);
        Assert.False(Shown("Canvas/GameUI/SaveMe"));
        Assert.True(Shown("Canvas/GameUI/Settlement"));
    }

    [Fact]
    public void SettlementPaysByDistanceTriplesByVideoAndCollectReturnsToTheMenu()
    {
        // With the default best distance, the run pays 10 coins per whole meter, and the score
        // submission for that meter is printed as the settlement opens.
        Launch();
        Click("Canvas/MenuUI/Play");
        Die();
        int meter = (int)GameManage.Instance.GetMeter();
        GameActivity.videoReady = false;
        Assert.Contains("SumbitScore(\"" + meter + "\")", Printed(() => Wait(3.2f)));
        Assert.Equal(MathTools.FormatNumber(10 * meter), Text("Canvas/GameUI/Settlement/Panel/RoundCoins"));
        Wait(2);
        // The jackpot bar fills by meter / 400, so 100 m shows 0.25.
        Assert.Equal(GameManage.Instance.GetMeter() / 400f, GameManage.Instance.settlement.GetComponent<Settlement>().jackpotProgress.fillAmount, 3);
        GameActivity.videoReady = true;
        // Triple with a ready video raises the pay to 30 per meter, and Collect saves both the
        // coins and the new best distance.
        Click("Canvas/GameUI/Settlement/Panel/Triple");
        Wait(0.7f);
        Assert.Equal(MathTools.FormatNumber(30 * meter), Text("Canvas/GameUI/Settlement/Panel/Collect/Text"));
        Click("Canvas/GameUI/Settlement/Panel/Collect");
        Wait(2);
        Assert.True(Shown("Canvas/MenuUI/Play"));
        Assert.False(Shown("Canvas/GameUI"));
        Assert.Equal(30 * meter, SavedPlayer().playerCoins);
        Assert.Equal(meter, SavedPlayer().gameMeter);
    }

    [Fact]
    public void PauseStopsTheGameResumeCountsDownAndMenuEndsTheRun()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        Wait(1);
        Click("Canvas/GameUI/Meter/PauseBtn");
        Wait(0.3f);
        // Pause sets the time scale to 0. Resume counts down from 3 with the distance frozen, and
        // the time scale is back at 1 within 4 s.
        Assert.Equal(0, Time.timeScale);
        float meter = GameManage.Instance.GetMeter();
        Click("Canvas/GameUI/Pause/Panel/Resume");
        Wait(0.5f);
        Assert.Contains("3", Text("Canvas/GameUI/Pause/ReadyText"));
        Assert.Equal(meter, GameManage.Instance.GetMeter());
        Wait(4);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/GameUI/Pause"));
        // The second pause prints an interstitial request; choosing Menu from the pause screen
        // ends the run and leaves the time scale at 1.
        string second = Printed(() => { Click("Canvas/GameUI/Meter/PauseBtn"); Wait(0.3f); });
        Assert.Contains("ShowInterstitial", second);
        Click("Canvas/GameUI/Pause/Panel/Menu");
        Wait(0.3f);
        Assert.True(GlobalVariable.isGameOver);
        Assert.True(Shown("Canvas/MenuUI/Play"));
        Assert.Equal(1, Time.timeScale);
    }
}
