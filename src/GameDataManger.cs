/*
 * Named save and load calls for each saved setting, built on GameData under a GameKey name or an
 * achievement id. Every setter copies the current value from GlobalVariable into GameData and
 * saves the file at once. Every getter supplies the default used when the key is missing.
 */
using UnityEngine;
using System;
using System.Globalization;

public class GameDataManger : MonoBehaviour
{
    public static void SetPlayerInfo()
    {
        GameData.Set(GameKey.PLAYER.ToString(), GlobalVariable.player);
        GameData.Save();
    }

    public static Player GetPlayerInfo()
    {
        // Returns the saved Player parsed from JSON, or GlobalVariable.player if the key is
        // missing or cannot be read.
        return GameData.Get<Player>(GameKey.PLAYER.ToString(), GlobalVariable.player);
    }

    public static void SetAchievement()
    {
        GameData.Set(GameKey.ACHIEVEMENTS.ToString(), GlobalVariable.achievement);
        GameData.Save();
    }

    public static Achievement GetAchievement()
    {
        return GameData.Get<Achievement>(GameKey.ACHIEVEMENTS.ToString(), GlobalVariable.achievement);
    }

    public static void SetMusicStatus()
    {
        GameData.SetBool(GameKey.MUSIC.ToString(), GlobalVariable.musicStatus);
        GameData.Save();
    }

    public static bool GetMusicStatus()
    {
        return GameData.GetBool(GameKey.MUSIC.ToString(), true);
    }

    public static void SetSoundStatus()
    {
        GameData.SetBool(GameKey.SOUND.ToString(), GlobalVariable.soundStatus);
        GameData.Save();
    }

    public static bool GetSoundStatus()
    {
        return GameData.GetBool(GameKey.SOUND.ToString(), true);
    }

    public static void SetAchievementStatus(string achievement_id, bool status)
    {
        GameData.SetBool(achievement_id, status);
        GameData.Save();
    }

    /// <summary>
    /// Achievement ids are used directly as keys and share the table with the GameKey names.
    /// </summary>
    public static bool GetAchievementStatus(string achievement_id)
    {
        return GameData.GetBool(achievement_id, false);
    }

    /// <summary>
    /// True once the id has been written, whatever its value.
    /// </summary>
    public static bool GetAchievementExist(string achievement_id)
    {
        return GameData.HasKey(achievement_id);
    }

    public static bool GetAchievementActive()
    {
        return GameData.GetBool(GameKey.ACHIEVEMENT_ACTIVE.ToString(), false);
    }

    public static void SetAchievementActive()
    {
        GameData.SetBool(GameKey.ACHIEVEMENT_ACTIVE.ToString(), GlobalVariable.isAchievementActive);
        GameData.Save();
    }

    public static bool GetAdStatus()
    {
        return GameData.GetBool(GameKey.AD_STATUS.ToString(), true);
    }

    public static void SetAdStatus()
    {
        GameData.SetBool(GameKey.AD_STATUS.ToString(), GlobalVariable.adStatus);
        GameData.Save();
    }

    public static void SetOffLineTime()
    {
        // Stored as text in the invariant culture's format, so a change of the device's region
        // between sessions does not change how GetOffLineTime parses it back with Convert.ToDateTime.
        GameData.SetString(GameKey.OFFLINE_TIME.ToString(), DateTime.Now.ToString(CultureInfo.InvariantCulture));
        GameData.Save();
    }

    public static DateTime GetOffLineTime()
    {
        // With no saved time the default is now, so the elapsed offline time comes out near zero.
        return Convert.ToDateTime(GameData.GetString(GameKey.OFFLINE_TIME.ToString(), DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }

    public static void SaveHelpStep()
    {
        GameData.SetString(GameKey.HELP_STATUS.ToString(), GlobalVariable.howToPlayIndex);
        GameData.Save();
    }

    public static string GetHelpStep()
    {
        // The default is the current GlobalVariable value, which is empty unless it was already
        // set.
        return GameData.GetString(GameKey.HELP_STATUS.ToString(), GlobalVariable.howToPlayIndex);
    }


    public static void FirstDead()
    {
        GameData.SetBool(GameKey.FIRST_DEAD.ToString(), true);
        GameData.Save();
    }

    public static bool GetFirstDeadStatus()
    {
        return GameData.GetBool(GameKey.FIRST_DEAD.ToString(), false);
    }

    public static void FirstExit()
    {
        GameData.SetBool(GameKey.FIRST_EXIT.ToString(), true);
        GameData.Save();
    }

    public static bool GetFirstExitStatus()
    {
        return GameData.GetBool(GameKey.FIRST_EXIT.ToString(), false);
    }


    public static void SetDoubleInfinity(GameKey key, double infinityNumber)
    {
        // Doubles are kept as strings, so they bypass GameData's Double branch; GetDoubleInfinity
        // parses them back. Both use the invariant culture, whatever the device's region.
        GameData.SetString(key.ToString(), infinityNumber.ToString(CultureInfo.InvariantCulture));
        GameData.Save();
    }

    public static double GetDoubleInfinity(GameKey key, double defaultValue)
    {
        // The default is formatted and parsed again, so a missing key returns the default; text
        // that is not a number makes double.Parse throw.
        return double.Parse(GameData.GetString(key.ToString(), defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }
}
