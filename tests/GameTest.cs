/*
 * What every test starts from: a fresh save folder, the game's static state as at launch, and
 * the start (host/) driven as a player drives it: clicks, holding the screen, keys and frames.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    protected static string SaveFile { get { return Path.Combine(SaveFolder, "GameData.txt"); } }

    static readonly (FieldInfo Key, object Value)[] launchState = typeof(GlobalVariable)
        .GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        ResetState();
    }

    static void ResetState()
    {
        Directory.CreateDirectory(SaveFolder);
        File.Delete(SaveFile);
        Application.persistentDataPath = SaveFolder;
        var table = typeof(GameData).GetField("mapGameData", BindingFlags.Static | BindingFlags.NonPublic);
        ((Hashtable)table.GetValue(null)).Clear();
        typeof(GameData).GetField("isLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(GameData).GetField("hasChanged", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        foreach (var field in launchState) field.Key.SetValue(null, field.Value);
        HeroController.isMove = false;
        Time.timeScale = 1;
        GameActivity.videoReady = true;
        UnityEngine.Random.source = new System.Random(7);
        Input.SetHeld(false);
    }

    /// <summary>From the loading screen through Start into the menu.</summary>
    protected static void Launch(bool helpSeen = true)
    {
        Host.Start(SaveFolder);
        Host.Wait(2.5f);
        Click("Canvas/Logo/Start");
        Host.Wait(0.2f);
        if (helpSeen) GlobalVariable.howToPlayIndex = "012";
    }

    /// <summary>A new start of the program over the save file that the last one left.</summary>
    protected static void Relaunch(bool helpSeen = true)
    {
        string file = Saved;
        ResetState();
        File.WriteAllText(SaveFile, file);
        Launch(helpSeen);
    }

    /// <summary>Launch, change the saved player as earlier play would have, and start again.</summary>
    protected static void LaunchWith(Action<Player> change)
    {
        Launch();
        change(GlobalVariable.player);
        GameDataManger.SetPlayerInfo();
        Relaunch();
    }

    /// <summary>What the program prints (the activity stand-in's calls among it) while act runs.</summary>
    protected static string Printed(Action act)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { act(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    protected static void Click(string path)
    {
        Assert.Equal("", Host.Click(path));
    }

    protected static void Wait(float seconds) { Host.Wait(seconds); }

    protected static string Text(string path)
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, path + " is not on screen");
        return go.GetComponent<Text>().text;
    }

    protected static bool Shown(string path) { return GameObject.Find(path) != null; }

    protected static string Saved { get { return File.ReadAllText(SaveFile); } }

    protected static Player SavedPlayer()
    {
        string line = Saved.Split("\n").First(l => l.StartsWith("Player _|_ PLAYER"));
        return LitJson.JsonMapper.ToObject<Player>(line.Substring(line.LastIndexOf(" _|_ ") + 5));
    }

    /// <summary>Holds the screen while a monster (or an item, but for markers) stands 0 to 3 units ahead of the hero,
    /// whatever its side, as a player would.</summary>
    protected static void Play(float seconds, Func<bool> until = null, bool items = true)
    {
        bool held = false;
        for (float t = 0; t < seconds && (until == null || !until()); t += 0.05f)
        {
            Vector3 hero = GameManage.Instance.GetHeroPostion();
            bool target = GameManage.Instance.enemyPool.Concat(items ? GameManage.Instance.itemPool : Enumerable.Empty<Transform>())
                .Any(m => m.GetComponent<ItemController>()?.isMarker != true && m.position.z - hero.z <= 3f && m.position.z >= hero.z);
            if (target != held) Host.Execute((held = target) ? "press" : "release");
            Wait(0.05f);
        }
        Host.Execute("release");
    }

    /// <summary>Lets go of the screen and waits until the run ends (a monster reaches the hero), at most 60 s.</summary>
    protected static void Die()
    {
        Host.Execute("release");
        for (int i = 0; i < 600 && !GlobalVariable.isGameOver; i++) Wait(0.1f);
    }
}
