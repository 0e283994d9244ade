/*
 * Drives the level from standard input. Main builds the level and prints its state, then passes
 * each line to Run and prints the state again after each recognized command. Run turns hold, press
 * and wait into whole frames through Steps, and turns click into a call on the exit menu. The loop
 * ends at end of input or once the host's quit flag is set; Steps also checks that flag between
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the level, then takes one command a line, steps frames of 1/50 s and
/// prints what a player would see.
/// </summary>
public static class Program
{
    /// <summary>
    /// Only these key names are accepted, and matching is case-sensitive.
    /// </summary>
    private static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["A"] = KeyCode.A, ["D"] = KeyCode.D, ["W"] = KeyCode.W, ["E"] = KeyCode.E, ["F"] = KeyCode.F,
        ["Left"] = KeyCode.LeftArrow, ["Right"] = KeyCode.RightArrow
    };

    /// <summary>
    /// The only ExitUIController methods that click may call. Run invokes them by reflection with
    /// no arguments.
    /// </summary>
    private static readonly string[] Buttons = { "OpenExitPanel", "OnNo", "OnYes", "OnRestart" };

    public static void Main()
    {
        var level = Level.Build();
        Console.WriteLine(Show(level));
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Run(level, line)) Console.WriteLine(Show(level));
        }
    }

    /// <summary>
    /// hold KEY SECONDS, press KEY, wait SECONDS or click BUTTON; false for an unknown command.
    /// </summary>
    public static bool Run(Level level, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        float seconds = 0;
        // The last word is parsed with the invariant culture, so 1.5 works in any locale. A
        // one-word line leaves timed false.
        bool timed = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        // The key stays held for every frame, but GetKeyDown sees it only on the first, because
        // SetKey queues the new press and the next Step moves it into Down.
        if (command == "hold" && words.Length == 3 && timed && Keys.TryGetValue(words[1], out var held))
        {
            Host.SetKey(held, true);
            Steps(seconds);
            Host.SetKey(held, false);
        }
        else if (command == "press" && words.Length == 2 && Keys.TryGetValue(words[1], out var pressed))
        {
            // The key is down for exactly one frame, then released before the next command.
            Host.SetKey(pressed, true);
            Steps(Level.Frame);
            Host.SetKey(pressed, false);
        }
        else if (command == "wait" && words.Length == 2 && timed)
        {
            Steps(seconds);
        }
        else if (command == "click" && words.Length == 2 && Buttons.Contains(words[1]))
        {
            typeof(ExitUIController).GetMethod(words[1]).Invoke(level.ExitMenu, null);
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
            return false;
        }
        return true;
    }

    private static void Steps(float seconds)
    {
        // Math.Round rounds halves to even. For example, wait 1.5 runs 75 frames, but wait 0.01
        // gives 0.5 and runs none.
        for (int i = 0; i < Math.Round(seconds / Level.Frame) && !Host.QuitRequested; i++)
        {
            Host.Step(Level.Frame);
        }
    }

    public static string Show(Level level)
    {
        // frozen means the PlayerController is disabled. The camera offset is zero while the
        // camera rests.
        var player = level.Player;
        string YesNo(bool value) => value ? "yes" : "no";
        // Each shown name ends with a space, so an empty showing list means that none of the
        // listed objects is active.
        string Shown(string name) => level[name].activeInHierarchy ? name + " " : "";
        var hand = level["HandIcon"].GetComponent<UnityEngine.UI.Image>();
        var light = level["Light"];
        var pickups = GameObject.FindGameObjectsWithTag("Pickup").Select(p => p.GetComponent<PickupItemController>().itemId + " " + p.transform.position);
        return FormattableString.Invariant(
            $@"t={Time.time:F2} player {player.transform.position} floor {player.currentFloor} hidden {YesNo(player.IsHidden)} frozen {YesNo(!player.enabled)}
inventory [{string.Join(", ", Inventory.items)}] batteries {Inventory.batteriesCount}, icons lit {Enumerable.Range(1, 3).Count(i => level["BatteryIcon" + i].GetComponent<UnityEngine.UI.Image>().color.a == 1f)}/3
hand icon alpha {hand.color.a:F1} scale {hand.transform.localScale.x:F1}; flashlight held {YesNo(level["HandFlashlight"].activeSelf)}, light {YesNo(light.activeInHierarchy)}, icon '{level["FlashlightIcon"].GetComponent<UnityEngine.UI.Image>().sprite?.name}'
monster {level.Monster._currState} at {level.Monster.transform.position}; camera offset {level["Camera"].transform.position - level.CameraRest}; glow {level["Glow"].transform.localScale.x:F2}; key mover {level["KeyMover"].transform.position}
showing: {Shown("HUD")}{Shown("NothingHereText")}{Shown("FlashlightText")}{Shown("ExitDoorUIText")}{Shown("PrankText")}{Shown("BackPanel")}{Shown("AreYouSurePanel")}{(level["ExitDoorUIText"].activeInHierarchy ? "'" + level["ExitDoorText"].GetComponent<UnityEngine.UI.Text>().text + "'" : "")}
pickups: {string.Join("; ", pickups)}; blood decals {GameObject.FindGameObjectsWithTag("Blood").Length}");
    }
}
