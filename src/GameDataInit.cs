/*
 * Startup step run from Awake: loads the save file, sets the frame rate and screen sleep, then
 * fills GlobalVariable with defaults on a first run or with values from the save. It must run
 * before other code reads GlobalVariable.player or the other saved values.
 */
using UnityEngine;

public class GameDataInit : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        GameData.Load();
        Init();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void Init()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Trial is not read from the save; it starts at (0, 0) on every launch.
        GlobalVariable.trial = new Trial(0, 0);

        // FIRST_RUN defaults to true when missing, so a fresh install or a lost save file takes
        // the default branch.
        if (GameData.GetBool(GameKey.FIRST_RUN.ToString(), true))
        {
            GameData.SetBool(GameKey.FIRST_RUN.ToString(), false);

            // Default progress: hero and gem index 0, no coins or meter, all four skill levels at
            // 1, and "0#" for both array strings.
            GlobalVariable.player = new Player(0, 0, 0, 0, 1, 1, 1, 1, "0#", "0#");
            GlobalVariable.achievement = new Achievement(0, 0, 0, 0, 0, 0, 0);

            // Each of these setters saves the file at once, so the defaults are on disk before
            // play.
            GameDataManger.SetPlayerInfo();
            GameDataManger.SetAchievement();

            GlobalVariable.musicStatus = true;
            GlobalVariable.soundStatus = true;
            GlobalVariable.isAchievementActive = false;
            GlobalVariable.adStatus = true;

            GameDataManger.SetAdStatus();
            GameDataManger.SetAchievementActive();
            GameDataManger.SetMusicStatus();
            GameDataManger.SetSoundStatus();

        }
        else
        {
            // GetPlayerInfo falls back to GlobalVariable.player, which is still null here if the
            // player key is missing.
            GlobalVariable.player = GameDataManger.GetPlayerInfo();
            GlobalVariable.achievement = GameDataManger.GetAchievement();
            GlobalVariable.isAchievementActive = GameDataManger.GetAchievementActive();
            GlobalVariable.musicStatus = GameDataManger.GetMusicStatus();
            GlobalVariable.soundStatus = GameDataManger.GetSoundStatus();
            GlobalVariable.adStatus = GameDataManger.GetAdStatus();
            GlobalVariable.howToPlayIndex = GameDataManger.GetHelpStep();

            // Prices and rewards are read as text and parsed to double, using GlobalVariable's
            // starting values when a key is missing; the first-run branch leaves those starting
            // values in place.
            GlobalVariable.damge_upGrade_price = GameDataManger.GetDoubleInfinity(GameKey.DAMGE_PRICE, GlobalVariable.damge_upGrade_price);
            GlobalVariable.range_upGrade_price = GameDataManger.GetDoubleInfinity(GameKey.RANGE_RPICE, GlobalVariable.range_upGrade_price);
            GlobalVariable.durning_upGrade_price = GameDataManger.GetDoubleInfinity(GameKey.DURNING_PRICE, GlobalVariable.durning_upGrade_price);
            GlobalVariable.crit_upGrade_price = GameDataManger.GetDoubleInfinity(GameKey.CRIT_PRICE, GlobalVariable.crit_upGrade_price);

            GlobalVariable.enemy_dead_reward = GameDataManger.GetDoubleInfinity(GameKey.ENEMY_DEAD_REWARD, GlobalVariable.enemy_dead_reward);
            GlobalVariable.boss_dead_reward = GameDataManger.GetDoubleInfinity(GameKey.BOSS_DEAD_REWARD, GlobalVariable.boss_dead_reward);
            GlobalVariable.gold_box_reward = GameDataManger.GetDoubleInfinity(GameKey.BOX_GOLD_REWARD, GlobalVariable.gold_box_reward);
            GlobalVariable.gold_fest_reward = GameDataManger.GetDoubleInfinity(GameKey.FEST_GOLD_REWARD, GlobalVariable.gold_fest_reward);
            GlobalVariable.gold_spirit_reward = GameDataManger.GetDoubleInfinity(GameKey.SPIRIT_GOLD_REWARD, GlobalVariable.gold_spirit_reward);
            GlobalVariable.free_gold_reward = GameDataManger.GetDoubleInfinity(GameKey.FREE_GOLD_REWARD, GlobalVariable.free_gold_reward);
            GlobalVariable.result_gold_reward = GameDataManger.GetDoubleInfinity(GameKey.RESULT_GOLD_REWARD, GlobalVariable.result_gold_reward);
        }
    }
}
