/*
 * Drives the game from a line-based script read from standard input. Main registers the scene
 * builders, loads Splash and steps one frame so its objects wake. It then passes each line to Do,
 * which turns a command into key, mouse or button input held over some number of engine frames.
 * After each line that Do accepts, Status prints a snapshot of whatever objects the loaded scene
 * holds; rejected lines are echoed back as unreadable.
 */
using System;
using System.Globalization;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the scenes, loads Splash and runs frames at the fixed step, then reads
/// lines from standard input (hold KEY SECONDS, press KEY, mouse DX SECONDS, wait SECONDS, click LoadFirst,
/// click LoadTestEffects) and prints one status line after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The invariant culture makes Status print its decimal numbers with a dot whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        EngineHost.Step();
        Console.WriteLine(Status("start"));
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            // RemoveEmptyEntries lets commands use any number of spaces; blank lines and lines
            // starting with "#" are skipped without printing anything.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            if (Do(words))
                Console.WriteLine(Status(line.Trim()));
            else
                Console.WriteLine("cannot read: " + line.Trim());
        }
    }

    static bool Do(string[] words)
    {
        float seconds = 0;
        // hasSeconds is true only for exactly three words whose last parses as a float. For
        // example, "hold W 1.5" gives 1.5, while "hold W" or "hold W x" leaves it false, so the
        // hold and mouse cases fall through to default.
        bool hasSeconds = words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        switch (words[0])
        {
            // A case applies only when its when clause holds, so an unknown key name also ends in
            // default and false; Enum.TryParse is case-sensitive here.
            case "hold" when hasSeconds && Enum.TryParse(words[1], out KeyCode held):
                EngineHost.SetKey(held, true);
                EngineHost.Run(seconds);
                EngineHost.SetKey(held, false);
                return true;
            // The key is down for one frame and up for the next, so code watching for either edge
            // sees it once.
            case "press" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode pressed):
                EngineHost.SetKey(pressed, true);
                EngineHost.Step();
                EngineHost.SetKey(pressed, false);
                EngineHost.Step();
                return true;
            case "mouse" when hasSeconds && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx):
                // The horizontal mouse movement stays at dx for every frame of the run and is
                // reset to zero afterwards.
                EngineHost.SetMouseX(dx);
                EngineHost.Run(seconds);
                EngineHost.SetMouseX(0);
                return true;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float wait):
                EngineHost.Run(wait);
                return true;
            // Only MainMenu builds a HelperMethods object, so click is rejected in any other
            // scene. An unknown button name returns false before any frame runs.
            case "click" when words.Length == 2 && UnityEngine.Object.FindObjectOfType<HelperMethods>() != null:
                HelperMethods buttons = UnityEngine.Object.FindObjectOfType<HelperMethods>();
                if (words[1] == "LoadFirst")
                    buttons.LoadFirst();
                else if (words[1] == "LoadTestEffects")
                    buttons.LoadTestEffects();
                else
                    return false;
                // One frame runs so the click's effects show in the status line that follows.
                EngineHost.Step();
                return true;
            default:
                return false;
        }
    }

    static string Status(string command)
    {
        // Time is right-aligned in seven characters with two decimals, and the command is
        // left-aligned and padded to 28, e.g. "[   1.50s] hold W 1.5". Each later part is appended
        // only when its object exists, so the line shows what the current scene contains.
        string status = string.Format("[{0,7:F2}s] {1,-28} scene {2}", Time.time, command, EngineHost.loadedScene);
        UISplashScreen splash = UnityEngine.Object.FindObjectOfType<UISplashScreen>();
        if (splash != null)
            status += string.Format(" | splash bar {0}/{1}", splash.LoadingBarSlider.value, splash.LoadingBarSlider.maxValue);
        if (Singleton<LevelLoader>.Instance != null)
            status += string.Format(" | loading {0:F2}", Singleton<LevelLoader>.Instance.levelLoading.cg.alpha);
        // The first Rigidbody found is reported as the player, with the current mode, position and
        // speed.
        Rigidbody player = UnityEngine.Object.FindObjectOfType<Rigidbody>();
        if (player != null)
            status += string.Format(" | mode {0} | player {1} speed {2:F2}", ModeSwitch.currMode, player.transform.position, player.velocity.magnitude);
        RobotEnemy guard = UnityEngine.Object.FindObjectOfType<RobotEnemy>();
        if (guard != null)
        {
            // The highlight shows its constant colour while it is on, otherwise "off".
            Highlighter highlighter = guard.GetComponent<Highlighter>();
            status += string.Format(" | guard {0} {1} light {2:F2} sound {3:F2} highlight {4}", guard.transform.position,
                guard.GetComponent<Animator>().currentState, guard.lightSuspicionLevel, guard.soundSuspicionLevel,
                highlighter.isConstantOn ? highlighter.constantColor.ToString() : "off");
        }
        UICoolDownMeter meter = UnityEngine.Object.FindObjectOfType<UICoolDownMeter>();
        if (meter != null)
            status += meter.FillImg.enabled ? string.Format(" | EMP meter {0:F2}", meter.FillImg.fillAmount) : " | EMP meter hidden";
        return status;
    }
}
