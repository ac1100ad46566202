/*
 * The start: does the engine's part and no more. It loads scene 0, runs frames of 1/60 s and
 * reads one command a line from standard input (see README.md): wait, click, press, release, key,
 * pause, resume, screen, quit.
 * Settings: --save DIR or GAME_SAVE_DIR (the save folder, by default ./GameData), and --no-video
 * or GAME_VIDEO_READY=no (no rewarded video is ready).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame of simulated time; Wait turns seconds into a count of these frames, so wait 0.5
    /// runs 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        // The environment is read first and the arguments after, so --save wins over
        // GAME_SAVE_DIR; with neither, saves go to GameData under the current directory.
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "GameData");
        // Only the exact value no turns video off; unset or any other value leaves it ready, and
        // --no-video below can only turn it off.
        GameActivity.videoReady = Environment.GetEnvironmentVariable("GAME_VIDEO_READY") != "no";
        for (int i = 0; i < args.Length; i++)
        {
            // A trailing --save with no value is ignored, and unknown arguments are skipped
            // silently.
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "--no-video") GameActivity.videoReady = false;
        }
        Start(save);
        string line;
        // The loop stops at end of input, when Execute returns null for quit, or when a frame has
        // set QuitRequested, which is checked before each read.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Each command is echoed with a > prefix before its answer, so the transcript pairs
            // commands with their output.
            Console.WriteLine("> " + line);
            string answer = Execute(line);
            if (answer == null) break;
            if (answer.Length > 0) Console.WriteLine(answer);
        }
        return 0;
    }

    public static void Start(string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        // Cleared here so Start can run again after an earlier run asked to quit.
        Engine.QuitRequested = false;
        Application.persistentDataPath = saveFolder;
        Application.platform = RuntimePlatform.Android;
        // Builders must be registered before LoadScene asks for index 0.
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    /// <summary>Runs one command; what it prints, or null to stop.</summary>
    public static string Execute(string line)
    {
        // Splitting at the first space only keeps a path argument whole: click Canvas/MenuUI/Play
        // gives command click and argument Canvas/MenuUI/Play; a blank line gives the empty
        // command, which prints nothing.
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "": return "";
            case "wait":
                // Invariant culture makes 0.5 parse the same under every locale; bad input returns
                // a message and the session goes on.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "not a number of seconds: " + arg;
                Wait(seconds);
                return "";
            case "click": return Click(arg);
            // Press and release change the held state, then run one frame so scripts can see the
            // change.
            case "press": Input.SetHeld(true); Wait(FrameTime); return "";
            case "release": Input.SetHeld(false); Wait(FrameTime); return "";
            case "key":
                // Key names follow the KeyCode enum, as in key Escape, and parsing is
                // case-sensitive.
                if (!Enum.TryParse(arg, out KeyCode key)) return "unknown key: " + arg;
                Input.PressKey(key);
                Wait(FrameTime);
                return "";
            case "pause": Engine.ApplicationPause(true); return "";
            case "resume": Engine.ApplicationPause(false); return "";
            case "screen": return Screen();
            case "quit": return null;
            default: return "unknown command: " + line;
        }
    }

    public static void Wait(float seconds)
    {
        // The frame count is rounded, so 1 s gives 60 frames, while a value under half a frame or
        // a negative value gives none; it stops early if a frame requests quit.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Engine.QuitRequested; i--) Engine.Frame(FrameTime);
    }

    public static string Click(string path)
    {
        // Find takes the slash path that screen prints; a missing object and one without a Button
        // give the same message.
        var go = GameObject.Find(path);
        var button = go == null ? null : go.GetComponent<Button>();
        if (button == null) return "no active button at " + path;
        // Disabled or non-interactable buttons are refused; otherwise onClick is invoked directly,
        // with no pointer input.
        if (!button.enabled || !button.interactable) return path + " is not interactable";
        button.onClick.Invoke();
        return "";
    }

    /// <summary>What the screen shows: every active text and button.</summary>
    public static string Screen()
    {
        var lines = new List<string>();
        // Each root's name starts its path, so the lines carry the same paths Click accepts.
        foreach (var root in Engine.Roots) Walk(root.transform, root.name, lines);
        return string.Join(Environment.NewLine, lines);
    }

    static void Walk(Transform t, string path, List<string> lines)
    {
        // An inactive object returns before its children are walked, so everything under it is
        // left out too.
        if (!t.gameObject.activeSelf) return;
        var text = t.GetComponent<Text>();
        if (text != null && text.enabled) lines.Add("text   " + path + ": " + text.text.Replace("\n", " "));
        var tmp = t.GetComponent<TMPro.TextMeshPro>();
        if (tmp != null && tmp.enabled) lines.Add("text   " + path + ": " + tmp.text);
        var button = t.GetComponent<Button>();
        // Buttons are listed even when they can't be clicked, with a mark that matches Click's
        // refusal.
        if (button != null) lines.Add("button " + path + (button.enabled && button.interactable ? "" : " (not interactable)"));
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/" + t.GetChild(i).name, lines);
    }
}
