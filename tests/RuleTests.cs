/*
 * Checks game rules against the running game that GameTest sets up. It covers the key-value save
 * file and its reload, number formatting with unit suffixes, upgrade prices and level caps, and
 * achievements reached one step at a time. It also covers settlement and jackpot payouts, the
 * offline reward, power drain, hero stats and how objects move. Most tests seed the player through
 * LaunchWith, drive the UI with Click, and advance time with Wait or Play. They read results from
 * UI text paths, from global state and from the Saved text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// Captures the saved text before constructing a fresh instance, which runs the GameTest
    /// constructor again. It writes the text back afterwards, so GameData.Load reads exactly what
    /// was saved.
    /// </summary>
    static void Reload()
    {
        string file = Saved;
        new RuleTests();
        File.WriteAllText(SaveFile, file);
        GameData.Load();
    }

    [Fact]
    public void SaveFileKeepsIntsObjectsAndSkipsBrokenEntries()
    {
        // The Saved text shows each entry as its type, key and value joined by " _|_ ", which the
        // asserts below match; the object is stored as JSON text.
        GameData.SetInt("score", 42);
        // The reads after the reload show 3.5 landing in playerCoins and "0#1#" in
        // playerHeroArray.
        GameData.Set("player", new Player(1, 2, 3.5, 4, 5, 6, 7, 8, "0#1#", "0#"));
        GameData.Save();
        Assert.Contains("Int32 _|_ score _|_ 42", Saved);
        Assert.Contains("Player _|_ player _|_ {\"playerHeroIndex\":1", Saved);
        Reload();
        Assert.Equal(42, GameData.GetInt("score"));
        Assert.Equal(3.5, GameData.Get<Player>("player").playerCoins);
        Assert.Equal("0#1#", GameData.Get<Player>("player").playerHeroArray);

        // Each entry is followed by a lone " _|_ " line. Entry a has an extra field and entry c
        // has "x" where an Int32 is declared, so both must be dropped while the well-formed
        // Boolean b still loads.
        File.WriteAllText(SaveFile, "Int32 _|_ a _|_ 1 _|_ 2\n_|_\nBoolean _|_ b _|_ True\n_|_\nInt32 _|_ c _|_ x\n_|_\n");
        Reload();
        Assert.False(GameData.HasKey("a"));
        Assert.False(GameData.HasKey("c"));
        Assert.True(GameData.GetBool("b"));

        // Nothing has been set since the reload, and plain Save() is expected not to recreate the
        // deleted file, while Save(true) writes it anyway.
        File.Delete(SaveFile);
        GameData.Save();
        Assert.False(File.Exists(SaveFile));
        GameData.Save(true);
        Assert.True(File.Exists(SaveFile));
    }

    /// <summary>
    /// The multipliers are cast from float, so the products carry float rounding: 200 × 1.15f is
    /// about 229.999995 and shows as "230", and 1900 × 1.9f is about 3609.99995 and shows as
    /// "3.61K".
    /// </summary>
    [Theory]
    [InlineData(200 * (double)1.15f, "230")]
    [InlineData(1900 * (double)1.9f, "3.61K")]
    [InlineData(double.MaxValue, "179.76dt")]
    public void NumbersFormatWithUnits(double number, string shown)
    {
        Assert.Equal(shown, MathTools.FormatNumber(number));
    }

    /// <summary>
    /// Each level is one below the cap implied by the MAX title after a single purchase: 999 for
    /// DAMAGE and DURATION, 30 for RANGE and 60 for CRIT. 5000 coins covers every listed price.
    /// </summary>
    [Theory]
    [InlineData("DAMAGE", 998, "300")]
    [InlineData("RANGE", 29, "300")]
    [InlineData("DURATION", 998, "300")]
    [InlineData("CRIT", 59, "1.00K")]
    public void UpgradePriceRisesAfterTheFirstLevelAndTheLastLevelIsMax(string skill, int level, string price)
    {
        LaunchWith(p =>
        {
            p.playerCoins = 5000;
            p.playerDamageLevel = p.playerDisatanceLevel = p.playerTimeLevel = p.playerCritLevel = level;
        });
        Click("Canvas/UpGrade/" + skill);
        Assert.Equal(price, Text("Canvas/UpGrade/UpGradeBtn/Icon/Text"));
        Click("Canvas/UpGrade/UpGradeBtn");
        Assert.Equal(skill + " <color=#00FF00>[MAX]</color>", Text("Canvas/UpGrade/Title"));
        // At the cap, the string returned by Host.Click shows that the button refuses the click,
        // so a maxed skill cannot be bought again.
        Assert.Equal("Canvas/UpGrade/UpGradeBtn is not interactable", Host.Click("Canvas/UpGrade/UpGradeBtn"));
        Assert.True(Shown("Canvas/UpGrade/UpGradeBtn/Lock"));
    }

    [Fact]
    public void AchievementLevelsAreReachedOneAtATimeAtTheirThresholds()
    {
        Launch();
        // 4 kills is below the first kill threshold, so no achievement entry is created at all.
        GlobalVariable.achievement.achievement_kill = 4;
        GameManage.Instance.CheckAchievement(0);
        Assert.False(GameDataManger.GetAchievementExist("ACHIEVEMENT_KILL0"));
        // At 60 kills both KILL0 and KILL1 are met, yet each CheckAchievement call advances one
        // level: the first call completes KILL0, the second completes KILL1, and KILL2 still does
        // not exist.
        GlobalVariable.achievement.achievement_kill = 60;
        GameManage.Instance.CheckAchievement(0);
        Assert.True(GameDataManger.GetAchievementStatus("ACHIEVEMENT_KILL0"));
        Assert.False(GameDataManger.GetAchievementExist("ACHIEVEMENT_KILL1"));
        GameManage.Instance.CheckAchievement(0);
        Assert.True(GameDataManger.GetAchievementStatus("ACHIEVEMENT_KILL1"));
        Assert.False(GameDataManger.GetAchievementExist("ACHIEVEMENT_KILL2"));
        // Reaching an achievement also saves the ACHIEVEMENT_ACTIVE flag as True.
        Assert.Contains("Boolean _|_ ACHIEVEMENT_ACTIVE _|_ True", Saved);
    }

    /// <summary>
    /// Pay per meter depends on the best distance: 19 at 200 m, and 19 × 1.9f at 400 m, using the
    /// same float-rounded multiplier.
    /// </summary>
    [Theory]
    [InlineData(200, 19.0)]
    [InlineData(400, 19 * (double)1.9f)]
    public void SettlementPaysByLevelAndEveryFullJackpotBarMultiplies(int best, double perMeter)
    {
        LaunchWith(p => p.gameMeter = best);
        var result = GameManage.Instance.settlement.GetComponent<Settlement>();
        for (int round = 0; round < 3; round++)
        {
            // On the first two rounds the bar starts at 0.99, so this run's distance fills it. On
            // the third round it starts at 0 and stays short, so only the Triple offer appears.
            result.jackpotProgress.fillAmount = round < 2 ? 0.99f : 0;
            GameActivity.videoReady = false;
            Click("Canvas/MenuUI/Play");
            Die();
            Wait(3.2f);
            // Only whole meters pay: 52.7 m at 19 per meter gives 19 × 52 = 988.
            double reward = perMeter * (int)GameManage.Instance.GetMeter();
            Assert.Equal(MathTools.FormatNumber(reward), Text("Canvas/GameUI/Settlement/Panel/RoundCoins"));
            Wait(2);
            GameActivity.videoReady = true;
            if (round == 2)
            {
                Assert.True(Shown("Canvas/GameUI/Settlement/Panel/Triple"));
                Assert.False(Shown("Canvas/GameUI/Settlement/BigAdReward"));
                break;
            }
            Click("Canvas/GameUI/Settlement/BigAdReward/JackPotBtn");
            Wait(8);
            // After the 8 s spin, the multiplier is read from the middle jackpot label with its
            // "x" prefix stripped; that label's y of 0 marks it as the one the spin landed on.
            int multiplier = int.Parse(result.jackpotTextList[1].text.TrimStart('x'));
            Assert.Equal(0, result.jackpotTextList[1].rectTransform.anchoredPosition.y);
            Assert.Equal(MathTools.FormatNumber(reward * multiplier), Text("Canvas/GameUI/Settlement/Panel/Collect/Text"));
            Assert.False(Shown("Canvas/GameUI/Settlement/BigAdReward"));
            // Taking the jackpot empties the bar, so the next round starts from the value set at
            // the top of the loop.
            Assert.Equal(0, result.jackpotProgress.fillAmount);
            Click("Canvas/GameUI/Settlement/Panel/Collect");
            Wait(2);
        }
    }

    [Fact]
    public void OfflineRewardPerMinuteRisesWithTheBestDistance()
    {
        // With a best of 200 m the reward is 150 coins a minute, so 5 minutes gives 750.
        LaunchWith(p => p.gameMeter = 200);
        var offline = GameObject.Find("Canvas/MenuUI").transform.Find("OffLineBouns").GetComponent<OFFLineBouns>();
        offline.RewardCoins(5);
        offline.gameObject.SetActive(true);
        Assert.Equal("750", Text("Canvas/MenuUI/OffLineBouns/Panel/RewardCoins"));
    }

    [Fact]
    public void PowerLastsLongerByLevelAndRunesStopTheDrain()
    {
        // Time level 5 makes a held press empty the bar between 3.1 and 3.3 s, whereas at the
        // default level it is empty by 3.1 s.
        LaunchWith(p => p.playerTimeLevel = 5);
        Click("Canvas/MenuUI/Play");
        var power = GameManage.Instance.power;
        Host.Execute("press");
        Wait(3.1f);
        Assert.True(power.powerValue.fillAmount > 0);
        Wait(0.2f);
        Assert.Equal(0, power.powerValue.fillAmount);
        Host.Execute("release");
        Wait(2.2f);
        // While the super light is active, a 4 s hold leaves the bar full. The effect ends
        // somewhere between 4 and 10.1 s after activation and hides its reward marker.
        GameManage.Instance.ActiveSuperLight();
        Host.Execute("press");
        Wait(4);
        Assert.True(power.powerValue.fillAmount >= 1);
        Assert.True(GlobalVariable.superDamageStatus);
        Wait(6.1f);
        Assert.False(GlobalVariable.superDamageStatus);
        Assert.False(Shown("Canvas/GameUI/Power/LightReward"));
    }

    [Fact]
    public void HeroRangeDamageAndCritFollowTheLevels()
    {
        // Damage level 5 gives 14 damage. Range level 11 reaches 1.5 sideways and 3.8 ahead, but
        // nothing behind the hero. Crit level 100 makes a critical hit show on the first kill.
        LaunchWith(p => { p.playerDamageLevel = 5; p.playerDisatanceLevel = 11; p.playerCritLevel = 100; });
        Click("Canvas/MenuUI/Play");
        var hero = GameObject.Find("Hero0(Clone)").GetComponent<HeroController>();
        Vector3 at = hero.transform.position;
        Assert.Equal(14, hero.GetDamage());
        Assert.True(hero.InRange(at + new Vector3(1.5f, 0, 3.8f)));
        Assert.False(hero.InRange(at + new Vector3(1.6f, 0, 1)));
        Assert.False(hero.InRange(at + new Vector3(0, 0, 3.9f)));
        Assert.False(hero.InRange(at + new Vector3(0, 0, -0.1f)));
        // The super light doubles damage to 28, widens the reach to 2 sideways and 5.4 ahead, and
        // tints the hero light with the first rune colour; deactivating it restores damage and
        // range.
        GameManage.Instance.ActiveSuperLight();
        Assert.Equal(28, hero.GetDamage());
        Assert.True(hero.InRange(at + new Vector3(2, 0, 5.4f)));
        Assert.Equal(GameManage.Instance.rune[0], hero.heroLight.color);
        GameManage.Instance.UnActiveSuperLight();
        Assert.Equal(14, hero.GetDamage());
        Assert.False(hero.InRange(at + new Vector3(0, 0, 5)));

        // The first kill pays 10 coins, and the screen shows the CRITICAL tip.
        Play(20, () => GlobalVariable.achievement.achievement_kill > 0);
        Assert.Equal(10, GlobalVariable.player.playerCoins);
        Assert.Contains("MessagePool/DeadTipsCoins/Text: CRITICAL!", Host.Screen());
    }

    [Fact]
    public void MonstersAndItemsMoveDespawnAndEndTheRunByTheirRules()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        var items = GameManage.Instance.itemPool;
        var enemies = GameManage.Instance.enemyPool;
        // Items scroll toward the hero along negative z at SCENE_MOVE_SPEED units a second,
        // checked to one decimal over one second.
        Wait(6.5f);
        var sprite = items.Single(t => t.name == "Sprite");
        float z = sprite.position.z;
        Wait(1);
        Assert.Equal(z - GlobalVariable.SCENE_MOVE_SPEED, sprite.position.z, 1);

        // A special monster spawned ahead gets an on-screen tip at its own x; clearing all
        // monsters empties the pool and hides the tip.
        var special = enemies.Spawn("SpecialMonster", GameManage.Instance.GetHeroPostion() + new Vector3(0, 0, 10), Quaternion.identity);
        Wait(0.1f);
        Assert.True(Shown("Canvas/MonsterTips/MonsterTip0"));
        Assert.Equal(special.position.x, GameObject.Find("Canvas/MonsterTips/MonsterTip0").GetComponent<RectTransform>().anchoredPosition.x);
        EnemyManage.Instance.ClearAllMonster(false);
        Assert.False(Shown("Canvas/MonsterTips/MonsterTip0"));
        Assert.Empty(enemies);

        // A sprite 2 units to the side is never picked up: it passes the hero and despawns once it
        // is more than 1 unit behind.
        var aside = items.Spawn("Sprite", GameManage.Instance.GetHeroPostion() + new Vector3(2, 0, 2), Quaternion.identity);
        Play(7, () => !aside.gameObject.activeSelf, items: false);
        Assert.False(aside.gameObject.activeSelf);
        Assert.True(aside.position.z < GameManage.Instance.GetHeroPostion().z - 1);
        var checkPoint = items.Single(t => t.name == "CheckPoint");
        // Damage does not remove the checkpoint, even at 1000.
        checkPoint.GetComponent<ItemController>().Hurt(1000);
        Assert.Contains(checkPoint, items);

        // Death ends the run, spawns the DeadLine marker and stops the hero from moving.
        Die();
        Assert.True(GlobalVariable.isGameOver);
        Assert.Contains(items, t => t.name == "DeadLine");
        Assert.False(HeroController.isMove);
    }
}
