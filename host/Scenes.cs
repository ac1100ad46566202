/*
 * The two scenes, built in code as their scene files would hold them (no scene file, blank art):
 * scene 0 the loading screen, scene 1 the game with its managers, cameras, menu UI, game UI,
 * pools and prefabs, and Config's tables in their plainest working form.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EpicToonFX;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneBuilder;

public static class Scenes
{
    /// <summary>
    /// Builders are keyed by scene index; Host.Start calls this before loading scene 0, and scene 1
    /// is built only when index 1 is loaded.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders[0] = BuildLogo;
        SceneManager.builders[1] = BuildGame;
    }

    static void BuildLogo()
    {
        // The logo UI nests Logo under Canvas, with the bar and text under a Progress node, so
        // their screen paths read Canvas/Logo/Progress/ProgressBar and so on.
        var canvas = Node("Canvas");
        var logo = Add<Logo>("Logo", canvas.transform);
        logo.progress = Node("Progress", logo.transform);
        logo.progressBar = Picture("ProgressBar", logo.progress.transform);
        logo.progressBar.fillAmount = 0;
        logo.progressText = Label("ProgressText", logo.progress.transform);
        // The Start button's only call is Logo.StartGame; it is deactivated right after, so screen
        // neither lists it nor can click it until something activates it.
        logo.startBtn = Btn("Start", logo.transform, "Start", Call(logo, "StartGame")).gameObject;
        logo.startBtn.SetActive(false);
    }

    static void BuildGame()
    {
        // Managers and other non-UI objects pass ui false and get a plain Transform instead of a
        // RectTransform; Config's tables are filled before the managers that follow are created.
        Node("GameDataInit", null, true, false).AddComponent<GameDataInit>();
        BuildConfig(Node("Config", null, true, false).AddComponent<Config>());

        var game = Node("GameManage", null, true, false).AddComponent<GameManage>();
        var sound = Node("SoundManage", null, true, false).AddComponent<SoundManage>();
        sound.bgm = Node("BGM", sound.transform, true, false).AddComponent<AudioSource>();
        sound.effect = Node("Effect", sound.transform, true, false).AddComponent<AudioSource>();
        // Every public AudioClip field of SoundManage gets a blank clip named after the field, so
        // a new clip field is covered without a change here.
        foreach (var field in typeof(SoundManage).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(sound, new AudioClip { name = field.Name });
        var enemies = Node("EnemyManage", null, true, false).AddComponent<EnemyManage>();
        Node("ItemManage", null, true, false).AddComponent<ItemManage>();
        var events = Node("EventListener", null, true, false).AddComponent<EventListener>();

        var mainCamera = Node("Main Camera", null, true, false);
        // The MainCamera tag is what Camera.main looks up; position, rotation and field of view
        // come from GlobalVariable's constants.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = GlobalVariable.CAMERA_DEFAULT;
        mainCamera.transform.eulerAngles = GlobalVariable.CAMERA_ROTATION;
        mainCamera.AddComponent<Camera>().fieldOfView = GlobalVariable.CAMERA_Field;
        mainCamera.AddComponent<PostEffectBase>().shader = new Shader { name = "PostEffect" };
        game.uiCamera = Node("UICamera", null, true, false).AddComponent<Camera>();
        game.mainLight = Node("Main Light", null, true, false).AddComponent<Light>();

        // The world prefabs and pools are built before the UI, and GameUI starts inactive until
        // the Play button shows it.
        BuildWorld(game);
        var canvas = Node("Canvas");
        canvas.AddComponent<Canvas>().worldCamera = game.uiCamera;
        var menuUI = Node("MenuUI", canvas.transform);
        var gameUI = Node("GameUI", canvas.transform, false);
        BuildMessages(game, canvas.transform);
        // HowToPlay is built first since BuildMenu takes it as an argument; UpGrade goes straight
        // under the canvas and is stored on GameManage.
        var howToPlay = BuildHowToPlay(canvas.transform);
        game.upGrade = BuildUpGrade(canvas.transform);
        BuildMenu(game, events, menuUI, gameUI, howToPlay);
        // The Canvas passed here is the one added above, which GameTips keeps.
        BuildGameUI(game, events, enemies, canvas.GetComponent<Canvas>(), menuUI, gameUI);
    }

    static void BuildConfig(Config config)
    {
        // Each kind is cast from its index, so this array's order must follow AchievementType's
        // order: index 0 becomes value 0, index 1 value 1, and so on.
        var kinds = new[] { "Kill # monsters", "Defeat # bosses", "Open # boxes", "Collect # runes", "Reach # m", "Catch # sprites", "Upgrade # times" };
        // Each kind has three goals, such as 5, 50 and 200 kills, and every kind gets the same
        // three rewards of 100, 1000 and 10000.
        var goals = new[] { new[] { 5, 50, 200 }, new[] { 1, 5, 20 }, new[] { 1, 5, 20 }, new[] { 1, 5, 20 }, new[] { 200, 400, 1000 }, new[] { 1, 10, 50 }, new[] { 1, 10, 50 } };
        config._achievementProperty = kinds.Select((desc, i) => new Config.AchievementProperty
        {
            achievementType = (AchievementType)i,
            baseDesc = desc,
            completedCondition = goals[i],
            completedReward = new[] { 100, 1000, 10000 },
        }).ToList();
        // Three heroes, matching the three hero prefabs, menu models, shop models and icons built
        // below; only the first has price 0, and the second also has an unlockMeter of 200.
        config._heroProperty = new List<Config.HeroProperty>
        {
            new Config.HeroProperty { heroName = "Lantern Boy", heroLevel = Quality.Common, unlockPrice = "0" },
            new Config.HeroProperty { heroName = "Torch Girl", heroLevel = Quality.Rare, unlockMeter = 200, productId = "com.example.game.hero1", unlockPrice = "0.99" },
            new Config.HeroProperty { heroName = "Sun Knight", heroLevel = Quality.Legendary, productId = "com.example.game.hero2", unlockPrice = "1.99", isMoneyPrice = true },
        };
        // Gems mirror the heroes: three entries, matching the three gem models and icons, with an
        // unlockMeter of 400 on the second.
        config._gemProperty = new List<Config.GemProperty>
        {
            new Config.GemProperty { gemName = "White Gem", gemLevel = Quality.Common, unlockPrice = "0" },
            new Config.GemProperty { gemName = "Blue Gem", gemLevel = Quality.UnCommon, unlockMeter = 400, productId = "com.example.game.gem1", unlockPrice = "0.49" },
            new Config.GemProperty { gemName = "Red Gem", gemLevel = Quality.Immortal, productId = "com.example.game.gem2", unlockPrice = "0.99", isMoneyPrice = true },
        };
        config._enemyFormations = new List<Config.EnemyFormation>();
        // Each EnemyLevel value gets three formations: one enemy at the origin, a pair half a unit
        // either side on x with the second one unit further on z, and a special single, so n
        // levels give 3n formations.
        foreach (EnemyLevel level in System.Enum.GetValues(typeof(EnemyLevel)))
        {
            config._enemyFormations.Add(Formation(level, false, new Vector3(0, 0, 0)));
            config._enemyFormations.Add(Formation(level, false, new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 1)));
            config._enemyFormations.Add(Formation(level, true, new Vector3(0, 0, 0)));
        }
        // Boss fights use one formation, a single LOW-level enemy at the origin.
        config._bossFormationsBoss = new List<Config.EnemyFormation> { Formation(EnemyLevel.LOW, false, Vector3.zero) };
    }

    /// <summary>
    /// Only the first place of a special formation is marked special: Formation(level, true, a, b)
    /// gives a special enemy at a and a normal one at b.
    /// </summary>
    static Config.EnemyFormation Formation(EnemyLevel level, bool special, params Vector3[] places)
    {
        return new Config.EnemyFormation
        {
            level = level,
            isSpecial = special,
            enemyPostions = places.Select((p, i) => new Config.EnemyProperty { isSpecial = special && i == 0, enemyPostion = p }).ToList(),
        };
    }

    static void BuildWorld(GameManage game)
    {
        // One blank scene piece is the whole set of scenery prefabs.
        game.scensObject = new[] { Prefab("ScenePiece") };
        // Many passes each index as its own argument, so the three heroes are named Hero0 to Hero2
        // with no shared loop variable.
        game.heroObject = Many(3, i =>
        {
            var hero = Prefab("Hero" + i);
            // Heroes start at z -30; their gold chest and dead body start inactive.
            hero.transform.position = new Vector3(0, 0, -30);
            var controller = hero.AddComponent<HeroController>();
            controller.heroLight = Node("Light", hero.transform, true, false).AddComponent<Light>();
            controller.goldChest = Node("GoldChest", hero.transform, false, false);
            controller.deadBody = Node("DeadBody", hero.transform, false, false);
            return hero;
        });
        game.reviveEffect = Prefab("ReviveEffect");
        // The revive effect is a light of intensity 2 with a fade component.
        game.reviveEffect.AddComponent<Light>().intensity = 2;
        game.reviveEffect.AddComponent<ETFXLightFade>();

        // Six base colours feed the tables; halo, light and lightTexture take the first three.
        var colors = new[] { Color.white, Color.red, Color.green, new Color(0, 0, 1), new Color(1, 1, 0), new Color(0, 1, 1) };
        game.defaultFog = new Color(0.2f, 0.2f, 0.3f);
        game.bossFightFog = new Color(0.5f, 0, 0);
        game.halo = colors.Take(3).ToArray();
        game.rune = new[] { new Color(1, 1, 0), new Color(1, 0.8f, 0) };
        game.light = colors.Take(3).ToArray();
        game.lightTexture = colors.Take(3).ToArray();
        // The texture tables hold twelve entries each, as do the three road colour tables below.
        game.light_textures = Many(3, i => new Texture { name = "Light" + i });
        game.alien_color_textures = Many(12, i => new Texture { name = "Alien" + i });
        game.glow_map_textures = Many(12, i => new Texture { name = "Glow" + i });
        game.tree_color_textures = Many(12, i => new Texture { name = "Tree" + i });
        // The road tables cycle the six colours with offsets 0, 1 and 2, so at index 5 they give
        // cyan, white and red, and no two tables share a colour at the same index.
        game.road_colors = Many(12, i => colors[i % colors.Length]);
        game.road_block_colors = Many(12, i => colors[(i + 1) % colors.Length]);
        game.road_yy_colors = Many(12, i => colors[(i + 2) % colors.Length]);
        game.alien_material = new Material("Alien");
        game.glow_material = new Material("Glow");
        game.tree_material = new Material("Tree");
        game.road_material = new Material("Road");
        game.road_block_material = new Material("RoadBlock");
        game.road_shadow_material = new Material("RoadShadow");
        // Three light rotations turn 30 degrees apart on y: -30, 0 and 30.
        game.light_rotation = Many(3, i => new Vector3(50, -30 + 30 * i, 0));

        // Two of the three message prefabs show coins.
        game.messagePool = Pool("MessagePool",
            Message("DeadTipsNormal", false), Message("DeadTipsCoins", true), Message("BossDeadTipsCoins", true));
        // Boxes get 10 hp and every other item the default 5; the three markers are typed COINS
        // and flagged as markers, and only the rune has isRune.
        game.itemPool = Pool("ItemPool",
            Item("Sprite", ItemType.SPRITE), Item("Rune", ItemType.LIGHT, rune: true), Item("Box", ItemType.BOX, 10),
            Item("BestLine", ItemType.COINS, marker: true), Item("CheckPoint", ItemType.COINS, marker: true), Item("DeadLine", ItemType.COINS, marker: true));
        // Enemy prefabs: a normal monster with 5 hp, a special one with 8, and the boss with 10.
        game.enemyPool = Pool("EnemyPool", Monster("Monster", 5, false), Monster("SpecialMonster", 8, true), Boss());
    }

    static SpawnPool Pool(string name, params GameObject[] prefabs)
    {
        var pool = Node(name, null, true, false).AddComponent<SpawnPool>();
        // The pool keeps the prefabs' transforms in the order given.
        pool.prefabs = prefabs.Select(p => p.transform).ToList();
        return pool;
    }

    static GameObject Message(string name, bool isCoins)
    {
        // Messages are UI prefabs, so they get a RectTransform; each despawns after 1 s with a 0.5
        // s animation and has TextMeshPro children named Text and Coins.
        var message = Prefab(name, true);
        var despawn = message.AddComponent<AutoDespawn>();
        despawn.despawnTime = 1f;
        despawn.animTime = 0.5f;
        despawn.isCoins = isCoins;
        despawn.text = Add<TMPro.TextMeshPro>("Text", message.transform);
        despawn.coins = Add<TMPro.TextMeshPro>("Coins", message.transform);
        return message;
    }

    static GameObject Item(string name, ItemType type, float hp = 5, bool rune = false, bool marker = false)
    {
        var item = Prefab(name).AddComponent<ItemController>();
        item.itemType = type;
        item.hp = hp;
        item.isRune = rune;
        item.isMarker = marker;
        return item.gameObject;
    }

    static GameObject Monster(string name, float hp, bool special)
    {
        var monster = Prefab(name).AddComponent<MonsterController>();
        monster.hp = hp;
        monster.isSpecial = special;
        return monster.gameObject;
    }

    static GameObject Boss()
    {
        // The boss is built on Monster, so it carries both a MonsterController, with 10 hp and not
        // special, and a BossController; DeadBody and DieAnim start inactive, Main and Shadow
        // active.
        var boss = Monster("Boss", 10, false);
        var controller = boss.AddComponent<BossController>();
        controller.main = Node("Main", boss.transform, true, false);
        controller.deadBody = Node("DeadBody", boss.transform, false, false);
        controller.dieAnim = Node("DieAnim", boss.transform, false, false);
        controller.shadow = Node("Shadow", boss.transform, true, false);
        return boss;
    }

    static void BuildMessages(GameManage game, Transform canvas)
    {
        // GameMessage sits 60 units up; each message node has a Text child that screen will list.
        game.gameMessage = Node("GameMessage", canvas).GetComponent<RectTransform>();
        game.gameMessage.anchoredPosition = new Vector2(0, 60);
        Label("Text", game.gameMessage);
        game.gameStatusTips = Label("GameStatusTips", canvas);
        // Status tips and the game event are hidden by scale alone, all axes or x zero; they stay
        // active, so screen, which checks only activity and enabled, still lists their text.
        game.gameStatusTips.rectTransform.localScale = Vector3.zero;
        game.gameEvent = Node("GameEvent", canvas).GetComponent<RectTransform>();
        game.gameEvent.localScale = new Vector3(0, 1, 1);
        Label("Text", game.gameEvent);
        // GameTips starts inactive and fully transparent, holding the no-video message.
        game.gameTips = Node("GameTips", canvas, false).GetComponent<RectTransform>();
        game.gameTips.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        game.gameTips.anchoredPosition = new Vector2(0, 220);
        Label("Text", game.gameTips, "No video is ready, try again later");
        var tipParent = Node("MonsterTips", canvas);
        // Three inactive monster tips, each with a ! label.
        game.monsterTips = Many(3, i => Node("MonsterTip" + i, tipParent.transform, false).GetComponent<RectTransform>()).ToList();
        foreach (var tip in game.monsterTips) Label("Text", tip, "!");
    }

    static GameObject BuildHowToPlay(Transform canvas)
    {
        // HowToPlay and each step start inactive; each OK button calls Exit with its step index as
        // a string, 0, 1 or 2, not as a number.
        var howToPlay = Add<HowToPlay>("HowToPlay", canvas, false);
        var texts = new[] { "Hold the screen to light the way", "Buy upgrades with your coins", "Let go to refill your light" };
        howToPlay.steps = Many(3, i =>
        {
            var step = Add<Step>("Step" + i, howToPlay.transform, false);
            Label("Text", step.transform, texts[i]);
            step.ok = Btn("OK", step.transform, "OK", Call(howToPlay, "Exit", i.ToString()));
            step.okText = Caption(step.ok);
            return step.gameObject;
        });
        // The ready text starts disabled, so screen skips it.
        howToPlay.readyText = Label("ReadyText", howToPlay.transform, "", false);
        return howToPlay.gameObject;
    }

    static UpGrade BuildUpGrade(Transform canvas)
    {
        var upGrade = Add<UpGrade>("UpGrade", canvas);
        upGrade.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 46);
        // Eight button sprites serve the four buttons below.
        upGrade.upGradeBtnSprites = Many(8, i => new Sprite { name = "UpGrade" + i });
        upGrade.upGradeBtnLight = new Material("UpGradeLight");
        // The four upgrade buttons are named and captioned by GlobalVariable.UPGRADE_TITLE, which
        // needs at least four entries; each calls SwitchUpGrade with its index as an int.
        upGrade.upGradeBtnImages = Many(4, i => Btn(GlobalVariable.UPGRADE_TITLE[i], upGrade.transform, GlobalVariable.UPGRADE_TITLE[i], Call(upGrade, "SwitchUpGrade", i)).image);
        // Each tip node is a child of its button and starts inactive.
        upGrade.tips = Many(4, i => Node("Tip", upGrade.upGradeBtnImages[i].transform, false));
        upGrade.upGradeTitle = Label("Title", upGrade.transform);
        upGrade.upGradeDesc = Label("Desc", upGrade.transform);
        upGrade.coins = Label("Coins", upGrade.transform);
        upGrade.coinAnimation = Node("CoinAnimation", upGrade.transform);
        upGrade.coinAnimation.AddComponent<ParticleSystem>();
        var lightAnimation = Add<LightAnimation>("LightAnimation", upGrade.transform);
        // LightAnimation shares the upgrade button's light material.
        lightAnimation.lightMaterial = upGrade.upGradeBtnLight;
        // The upgrade button holds two calls, UpGradeSkill and then PlayAnim, in the order added.
        upGrade.upGradeBtn = Btn("UpGradeBtn", upGrade.transform, "UPGRADE", Call(upGrade, "UpGradeSkill"), Call(lightAnimation, "PlayAnim"));
        Label("Text", Node("Icon", upGrade.upGradeBtn.transform).transform);
        // The lock under the upgrade button starts inactive.
        upGrade.upGradeLock = Node("Lock", upGrade.upGradeBtn.transform, false);
        return upGrade;
    }

    static void BuildMenu(GameManage game, EventListener events, GameObject menuUI, GameObject gameUI, GameObject howToPlay)
    {
        var menu = menuUI.AddComponent<Menu>();
        game.menu = menu;
        var ui = menuUI.transform;
        menu.howToPlay = howToPlay;
        menu.coins = Label("Coins", ui);
        menu.bestMeter = Label("BestMeter", ui);
        menu.offlineMinMoney = Label("OfflineMinMoney", ui);
        // SceneChange sits under the canvas, not MenuUI, so hiding MenuUI leaves it in place; it
        // starts inactive at 1500 by 1500.
        menu.sceneChange = Node("SceneChange", ui.parent, false).GetComponent<RectTransform>();
        menu.sceneChange.sizeDelta = new Vector2(1500, 1500);
        // Two background effects, each with a particle child, start inactive.
        menu.bgEffects = Many(2, i =>
        {
            var effect = Add<ExplosionDemoReactivator>("BgEffect" + i, ui, false);
            Node("Particles", effect.transform, true, false).AddComponent<ParticleSystem>();
            return effect.gameObject;
        });
        var heroShow = Node("HeroShow", ui);
        menu.showHeroList = Many(3, i =>
        {
            var hero = Node("Hero" + i, heroShow.transform, false, false);
            // The model is blank art: an empty label, so that the screen lists the hero on show.
            Label("Model", hero.transform);
            return hero;
        });

        // Play runs three calls in order: hide MenuUI, show GameUI, then GameManage.GameStart, so
        // GameUI is already active when the game starts.
        Btn("Play", ui, "PLAY", Show(menuUI, false), Show(gameUI), Call(game, "GameStart"));
        menu.noads = Btn("NoAds", ui, "No Ads", Call(menu, "NoAds")).gameObject;
        menu.rank = Btn("Rank", ui, "Rank", Call(menu, "Rank")).gameObject;

        // The exit prompt starts inactive, and its panel is squashed to x scale 0.
        var exit = Node("Exit", ui, false);
        var exitPanel = Node("ExitPanel", exit.transform);
        exitPanel.transform.localScale = new Vector3(0, 1, 1);
        Label("Text", exitPanel.transform, "Exit the game?");
        Btn("Cancel", exitPanel.transform, "Cancel", Call(menu, "CancelExit"));
        Btn("Exit", exitPanel.transform, "Exit", Call(menu, "ExitGame"));
        menu.exit = exit;

        // Settings open from SettingBtn, which only activates the Setting object; the music and
        // sound buttons are kept as RectTransforms.
        var setting = Add<Setting>("Setting", ui, false);
        setting.panel = Node("Panel", setting.transform).transform;
        setting.switchON = new Sprite { name = "SwitchOn" };
        setting.switchOFF = new Sprite { name = "SwitchOff" };
        setting.musicSprite = Btn("Music", setting.panel, "Music", Call(setting, "SwitchMusic")).GetComponent<RectTransform>();
        setting.soundSprite = Btn("Sound", setting.panel, "Sound", Call(setting, "SwitchSound")).GetComponent<RectTransform>();
        Btn("Close", setting.panel, "Close", Call(setting, "Close"));
        Btn("SettingBtn", ui, "Settings", Show(setting.gameObject));

        var achievements = BuildAchievements(ui);
        var achievementBtn = Btn("AchievementBtn", ui, "Achievements", Show(achievements));
        // The achievement button's Active child, with its ! label, starts inactive, while Default
        // is shown.
        menu.achievementDefault = Node("Default", achievementBtn.transform);
        menu.achievementActive = Node("Active", achievementBtn.transform, false);
        Label("Text", menu.achievementActive.transform, "!");

        // The shop is built before ShopBtn because the button's call targets the shop's
        // GameObject; the listener holds the same HeroChange.
        events.shop = BuildShop(ui, menu);
        var shopBtn = Btn("ShopBtn", ui, "Heroes", Show(events.shop.gameObject));
        menu.heroDefault = Node("Default", shopBtn.transform);
        menu.heroActive = Node("Active", shopBtn.transform, false);
        Label("Text", menu.heroActive.transform, "!");

        // FreeCoins starts inactive, opens from FreeCoinsBtn, and the listener holds the same
        // component.
        var freeCoins = Node("FreeCoins", ui, false);
        var free = freeCoins.AddComponent<FreeCoins>();
        free.panel = Node("Panel", freeCoins.transform).transform;
        free.coinsParticle = Node("CoinsParticle", free.panel).AddComponent<ParticleSystem>();
        free.rewardContent = Label("RewardContent", free.panel, "Watch a video for % coins");
        free.getReward = Btn("GetReward", free.panel, "Watch", Call(free, "GetFreeCoins"));
        Btn("Close", free.panel, "Close", Call(free, "Close"));
        Btn("FreeCoinsBtn", ui, "Free Coins", Show(freeCoins));
        events.freeCoins = free;

        var offLine = Add<OFFLineBouns>("OffLineBouns", ui, false);
        offLine.panel = Node("Panel", offLine.transform).transform;
        Label("Title", offLine.panel, "Offline reward");
        offLine.rewardCoins = Label("RewardCoins", offLine.panel);
        offLine.getEffect = Node("GetEffect", offLine.panel, false);
        // Claim and Triple are built with empty captions, kept as claimCoins and tripleCoins; the
        // Triple button has an inactive Block child.
        offLine.getReward = Btn("Claim", offLine.panel, "", Call(offLine, "RewardMoney")).gameObject;
        offLine.claimCoins = Caption(offLine.getReward);
        offLine.adReward = Btn("Triple", offLine.panel, "", Call(offLine, "GetTripleReward")).gameObject;
        offLine.tripleCoins = Caption(offLine.adReward);
        Node("Block", offLine.adReward.transform, false);
        // The menu and the listener hold the same offline panel.
        menu.offLineBouns = offLine.gameObject;
        events.offLineBouns = offLine;

        var unlock = Add<Unlock>("Unlock", ui, false);
        unlock.panel = Node("Panel", unlock.transform).transform;
        // Three hero icons and three gem icons, one per entry in Config's tables.
        unlock.heroSpriteList = Many(3, i => new Sprite { name = "HeroIcon" + i });
        unlock.gemsSpriteList = Many(3, i => new Sprite { name = "GemIcon" + i });
        unlock.icon = Picture("Icon", unlock.panel);
        Label("Title", unlock.panel, "New skin unlocked!");
        Btn("Use", unlock.panel, "Use", Call(unlock, "Use"));
        Btn("Close", unlock.panel, "Close", Call(unlock, "Close"));
        menu.unlockContent = unlock.gameObject;
    }

    static GameObject BuildAchievements(Transform ui)
    {
        var achievements = Add<Achievements>("Achievements", ui, false);
        // The Claim, InProgress and Completed lists nest under Achievements/List/Scroll.
        var scroll = Node("Scroll", Node("List", achievements.transform).transform).transform;
        achievements.claim = Node("Claim", scroll).transform;
        achievements.inProgress = Node("InProgress", scroll).transform;
        achievements.completed = Node("Completed", scroll).transform;
        achievements.getCoinsAnimation = Node("GetCoinsAnimation", achievements.transform).AddComponent<ParticleSystem>();
        // Close hides the Achievements object itself.
        Btn("Close", achievements.transform, "Close", Show(achievements.gameObject, false));

        // The item template is a UI prefab whose own Claim button calls ClaimReward.
        var item = Prefab("AchievementItem", true).AddComponent<AchievementItem>();
        item.achievementDesc = Label("Desc", item.transform);
        item.achievementProgress = Picture("Progress", item.transform);
        item.coins = Node("Coins", item.transform);
        item.coinsRewardCount = Label("Text", item.coins.transform);
        item.claim = Btn("Claim", item.transform, "Claim", Call(item, "ClaimReward")).gameObject;
        item.inProgress = Node("InProgress", item.transform);
        item.completed = Node("Completed", item.transform);
        Label("Text", item.completed.transform, "Completed");
        achievements.achievementItem = item.gameObject;
        return achievements.gameObject;
    }

    static HeroChange BuildShop(Transform ui, Menu menu)
    {
        var shop = Add<HeroChange>("Shop", ui, false);
        var t = shop.transform;
        shop.title = Label("Title", t);
        shop.name = Label("Name", t);
        shop.quality = Label("Quality", t);
        shop.qualityImageBg = Picture("QualityBg", t);
        // The tabs call ChangeFunction with true for heroes and false for gems; GemsShow starts
        // inactive.
        shop.heroBtn = Btn("HeroTab", t, "Heroes", Call(shop, "ChangeFunction", true));
        shop.gemBtn = Btn("GemTab", t, "Gems", Call(shop, "ChangeFunction", false));
        shop.heroShow = Node("HeroShow", t);
        shop.gemsShow = Node("GemsShow", t, false);
        shop.heroModelList = Many(3, i => Node("Hero" + i, shop.heroShow.transform).GetComponent<RectTransform>());
        shop.gemsModelList = Many(3, i => Node("Gem" + i, shop.gemsShow.transform).GetComponent<RectTransform>());
        // Two lights sit under HeroShow; the second's start colour is white at half alpha.
        shop.lights = Many(2, i => Node("Light" + i, shop.heroShow.transform).AddComponent<ParticleSystem>());
        shop.lights[1].startColor = new Color(1, 1, 1, 0.5f);
        // Left and right call Move with false and true.
        shop.leftBtn = Btn("Left", t, "<", Call(shop, "Move", false)).gameObject;
        shop.rightBtn = Btn("Right", t, ">", Call(shop, "Move", true)).gameObject;
        shop.selectModule = Btn("Select", t, "SELECT", Call(shop, "Select")).gameObject;
        shop.lockModule = Node("Lock", t);
        shop.lockCondition = Node("Condition", shop.lockModule.transform);
        shop.unlockCondition = Label("Text", shop.lockCondition.transform);
        // The buy button's caption is empty here and kept as unlockPrice; Trial calls the method
        // Trail.
        var buy = Btn("Buy", shop.lockModule.transform, "", Call(shop, "UnlockSkin"));
        shop.unlockPrice = Caption(buy);
        shop.trialBtn = Btn("Trial", shop.lockModule.transform, "Trial", Call(shop, "Trail"));
        shop.trialed = Node("Trialed", shop.lockModule.transform, false);
        Label("Text", shop.trialed.transform, "On trial for the next run");
        shop.trialLock = Node("TrialLock", shop.lockModule.transform, false);
        // Back runs Back, then menu.RefreshHero, then hides the shop.
        Btn("Back", t, "Back", Call(shop, "Back"), Call(menu, "RefreshHero"), Show(shop.gameObject, false));
        shop.select = new Sprite { name = "Select" };
        shop.selected = new Sprite { name = "Selected" };
        shop.heroSelected = new Sprite { name = "HeroSelected" };
        shop.heroUnSelected = new Sprite { name = "HeroUnSelected" };
        shop.gemSelected = new Sprite { name = "GemSelected" };
        shop.gemUnSelected = new Sprite { name = "GemUnSelected" };
        // qualityColors is private, so it is set by reflection with five colours; if the field is
        // renamed, GetField returns null and SetValue throws.
        SetPrivate(shop, "qualityColors", new[] { Color.white, Color.green, new Color(0, 0, 1), new Color(0.6f, 0, 1), new Color(1, 0.5f, 0) });
        return shop;
    }

    static void BuildGameUI(GameManage game, EventListener events, EnemyManage enemies, Canvas canvas, GameObject menuUI, GameObject gameUI)
    {
        var ui = gameUI.transform;
        // Power holds value, effect and warning images; the two warning images are disabled and
        // the red light and reward nodes inactive.
        var power = Add<Power>("Power", ui);
        power.powerValue = Picture("PowerValue", power.transform);
        power.effect = Picture("Effect", power.transform);
        power.warning = Picture("Warning", power.transform);
        power.warning.enabled = false;
        power.wardingRedBg = Picture("WarningRedBg", power.transform);
        power.wardingRedBg.enabled = false;
        power.redLight = Node("RedLight", power.transform, false);
        power.lightReward = Node("LightReward", power.transform, false);
        power.lightRewardValue = Picture("Value", power.lightReward.transform);
        power.coinsReward = Node("CoinsReward", power.transform, false);
        power.coinsRewardValue = Picture("Value", power.coinsReward.transform);
        game.power = power;

        var meter = Add<Meter>("Meter", ui);
        meter.meterText = Label("MeterText", meter.transform);
        meter.endText = Label("EndText", meter.transform);
        meter.coinText = Label("CoinText", meter.transform);
        meter.levelProgress = Picture("LevelProgress", meter.transform);
        // The current and best markers are RectTransforms, each with a Text child.
        meter.currentPostion = Node("Current", meter.transform).GetComponent<RectTransform>();
        meter.currentMeterText = Label("Text", meter.currentPostion);
        meter.bestPostion = Node("Best", meter.transform).GetComponent<RectTransform>();
        meter.bestMeterText = Label("Text", meter.bestPostion);
        game.meter = meter;

        var tips = Add<GameTips>("GameTips", ui);
        tips.mCanvas = canvas;
        tips.message = Node("Message", tips.transform).transform;
        // Five disabled +1 labels sit under GameTips' Message node.
        for (int i = 0; i < 5; i++) Label("Score" + i, tips.message, "+1", false);
        enemies.gameTips = tips;

        var pause = Add<Pause>("Pause", ui, false);
        pause.panel = Node("Panel", pause.transform).transform;
        // Pause starts inactive with its panel at x scale 0; Resume calls ClosePause and Menu
        // calls Menu.
        pause.panel.localScale = new Vector3(0, 1, 1);
        pause.readyText = Label("ReadyText", pause.transform, "", false);
        pause.gameUI = gameUI;
        pause.menuUI = menuUI;
        Btn("Resume", pause.panel, "Resume", Call(pause, "ClosePause"));
        Btn("Menu", pause.panel, "Menu", Call(pause, "Menu"));
        // The pause button sits on the meter and only activates Pause.
        meter.pauseBtn = Btn("PauseBtn", meter.transform, "II", Show(pause.gameObject));

        // SaveMe starts inactive; GameManage and the listener both reference it.
        var saveMe = Add<SaveMe>("SaveMe", ui, false);
        Label("Title", saveMe.transform, "Save me?");
        saveMe.cdTime = Label("CdTime", saveMe.transform);
        Btn("Watch", saveMe.transform, "Watch a video", Call(saveMe, "WatchAD"));
        Btn("Close", saveMe.transform, "No thanks", Call(saveMe, "Close"));
        game.saveMe = saveMe.gameObject;
        events.saveMe = saveMe;

        var result = Add<Settlement>("Settlement", ui, false);
        result.gameUI = gameUI;
        result.menuUI = menuUI;
        result.panel = Node("Panel", result.transform).transform;
        // The result panel starts 900 units up.
        result.panel.localPosition = new Vector3(0, 900, 0);
        result.roundCoins = Label("RoundCoins", result.panel);
        result.getEffect = Node("GetEffect", result.panel, false);
        result.getReward = Btn("Collect", result.panel, "", Call(result, "RewardMoney")).gameObject;
        result.btnGetCoins = Caption(result.getReward);
        result.adReward = Btn("Triple", result.panel, "", Call(result, "GetTripleReward")).gameObject;
        result.tripleCoins = Caption(result.adReward);
        Node("Block", result.adReward.transform, false);
        // This Triple button starts inactive, unlike the one in the offline panel.
        result.adReward.SetActive(false);
        Btn("Leaderboard", result.panel, "Leaderboard", Call(result, "ShowLeaderboard"));
        result.jackpotProgress = Picture("JackpotProgress", result.panel);
        result.jackpotProgress.fillAmount = 0;
        result.jackpotBox = Picture("JackpotBox", result.panel);
        // The jackpot box tweens toward scale 1.2.
        result.jackpotBox.gameObject.AddComponent<DOTweenAnimation>().endValue = new Vector3(1.2f, 1.2f, 1.2f);
        result.bigAdReward = Node("BigAdReward", result.transform, false);
        result.jackPotBtn = Btn("JackPotBtn", result.bigAdReward.transform, "Jackpot", Call(result, "JackPotStart")).gameObject;
        result.jackPotPanel = Node("JackPotPanel", result.bigAdReward.transform);
        result.jackpot = Picture("Jackpot", result.jackPotPanel.transform);
        var rows = Node("Rows", result.jackPotPanel.transform).transform;
        result.jackpotTextList = Many(5, i =>
        {
            // Five rows show x4, x8, x10, x15 and x18, placed 100 units apart from y 100 down to y
            // -300.
            var row = Label("Row" + i, rows, "x" + new[] { "4", "8", "10", "15", "18" }[i]);
            row.rectTransform.anchoredPosition = new Vector2(0, 100 - 100 * i);
            row.gameObject.AddComponent<JackPotItem>();
            return row;
        });
        game.settlement = result.gameObject;
        events.result = result;
    }
}
