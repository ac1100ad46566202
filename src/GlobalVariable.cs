/*
 * Holds game-wide tuning constants and the mutable static state shared across scenes. The static
 * prices and rewards start at the values below and are replaced from the save file by
 * GameDataInit, which also assigns player, achievement and trial, so those three are null before
 * it runs.
 */
using UnityEngine;

public static class GlobalVariable
{
    public const int SCENE_OUT_DISTANCE = 80;
    public const float SCENE_MOVE_SPEED = 0.5f;
    public const int LEVEL_SINGLE_DISTANCE = 200;
    public const int BOSS_FIRST_POINT = 80;
    public const int BOSS_ROAD_POINT = 50;
    public const int RUNE_REFRESH_POINT = 20;
    public const float CHECKPOINT_MOVE_POINT = -33.5f;
    public const int LIGHT_REWARD_TIME = 10;
    public const int COINS_REWARD_TIME = 10;

    /// <summary>
    /// These are static fields, not const, because Vector3 and arrays cannot be const, so they stay
    /// writable.
    /// </summary>
    public static Vector3 CAMERA_DEFAULT = new Vector3(0.5f, 4, -33f);
    public static Vector3 CAMERA_ROTATION = new Vector3(45f, -12f, 0);
    public static string[] UPGRADE_DESC = { "Damage increased ", "Attack range increased ", "Light duration increased ", "Crit probability increased " };
    public static string[] UPGRADE_TITLE = { "DAMAGE", "RANGE", "DURATION", "CRIT" };

    public const float HERO_ROTATE_SPEED = 0.4f;
    public const int HERO_DEFAULT_DAMAGE = 10;
    /// <summary>
    /// Ranges are two numbers joined by '#'. Adding the per-level range step 30 times to the
    /// default gives the max: 2.5 + 30 × 0.05 = 4 and 3 + 30 × 0.08 = 5.4, matching
    /// HERO_SKILL_RANGE_MAX_LEVEL.
    /// </summary>
    public const string HERO_MAX_DAMAGE_RANGE = "4#5.4";
    public const string HERO_DEFAULT_DAMAGE_RANGE = "2.5#3";
    public const float HERO_DEFAULT_DURATION = 3f;
    public const float HERO_DEFAULT_CRIT = 1f;

    public const int HERO_UPGRADE_DAMGE = 1;
    public const string HERO_UPGRADE_DAMAGE_RANGE = "0.05#0.08";
    public const float HERO_UPGRADE_DURATION = 0.05f;
    public const float HERO_UPGRADE_CRIT = 1f;

    public const int HERO_SKILL_DAMAGE_MAX_LEVEL = 999;
    public const int HERO_SKILL_RANGE_MAX_LEVEL = 30;
    public const int HERO_SKILL_DURATION_MAX_LEVEL = 999;
    public const int HERO_SKILL_CRIT_MAX_LEVEL = 60;

    public const int HERO_SKILL_DEFAULT_DAMAGE_DESC = 7;
    public const int HERO_SKILL_DEFAULT_RANGE_DESC = 5;
    public const int HERO_SKILL_DEFAULT_DURATION__DESC = 3;
    public const int HERO_SKILL_DEFAULT_CRIT_DESC = 1;

    public const float MONSTER_MOVE_SPEED = 1.5f;

    public const int JACKPOT_METER = 400;
    public const int OVERLOAD_TIME = 1;
    
    public const float CAMERA_Field = 64;

    public static bool coinsFeastStatus = false;
    public static bool superDamageStatus = false;
    /// <summary>
    /// isAchievementActive, musicStatus, soundStatus and adStatus are persisted: GameDataInit reads
    /// them from the save on start, and GameDataManger's setters write the current value back.
    /// </summary>
    public static bool isAchievementActive = false;
    public static bool isHeroActive = false;
    public static bool musicStatus = true;
    public static bool soundStatus = true;
    public static bool adStatus = true;
    public static bool isNewRecord = false;
    public static bool isGameOver = true;
    public static bool isBossFight = false;
    /// <summary>
    /// Read from and saved under the help-step key by GameDataManger; it stays empty on a first
    /// run.
    /// </summary>
    public static string howToPlayIndex = string.Empty;

    public static Player player;
    public static Achievement achievement;
    public static Trial trial;
    /// <summary>
    /// Prices and rewards are doubles and are stored as text in the save through
    /// GameDataManger.SetDoubleInfinity and GetDoubleInfinity.
    /// </summary>
    public static double damge_upGrade_price = 200;
    public static double range_upGrade_price = 200;
    public static double durning_upGrade_price = 200;
    public static double crit_upGrade_price = 400;

    public static double enemy_dead_reward = 190;
    public static double boss_dead_reward = 4750;
    public static double gold_fest_reward = 133;
    public static double gold_box_reward = 1900;
    public static double gold_spirit_reward = 380;
    public static double free_gold_reward = 200;
    public static double result_gold_reward = 19;
    public static int currentGameLevel;
}
