// The example host: builds the game's scenes (Scenes.cs), loads the menu and plays the commands read
// from standard input, one a line, until the input ends or the game quits. README.md lists them.
using System;
using System.Globalization;
using System.Linq;
using EnergyBarToolkit;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
// One step after loading runs Start on the menu's new scripts before the first command is read.
Application.LoadLevel(0);
Engine.Step();
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Empty entries are dropped so that runs of spaces make no empty words; a blank line is
    // skipped.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // Find gives null for a missing or inactive object, so every case guarded by target falls
    // through to the default message.
    GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
    // Invariant culture reads "1.5" the same whatever the machine's locale.
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words[0])
        {
            // With no fourth word, null is sent. A given number is converted to the receiving
            // method's parameter type, so "send Wolf1 monsterLoseHP 3" passes 3.
            case "send" when target && words.Length >= 3: target.SendMessage(words[2], words.Length > 3 ? Number(3) : null); break;
            case "select" when target && words.Length == 3: target.GetComponent<UIPopupList>().value = words[2]; break;
            case "move" when target && words.Length == 5: target.transform.position = new Vector3(Number(2), Number(3), Number(4)); break;
            case "fire" when target: Scenes.Fire(target); break;
            // "step 50" advances one second of game time at 0.02 s a step, and stops early if a
            // step quits.
            case "step" when words.Length == 2: for (int i = int.Parse(words[1]); i > 0 && !quit; i--) Engine.Step(); break;
            case "state": State(); break;
            default: Console.WriteLine("not a command (or no such object): " + line); break;
        }
    }
    catch (Exception e)
    {
        // Messages reach scripts through reflection, which wraps a script's exception;
        // InnerException holds the script's own message.
        Console.WriteLine($"{line}: {e.InnerException?.Message ?? e.Message}");
    }
}

static void State()
{
    Console.WriteLine($"Stt: dinosaurs {Stt.numberMonster_dinosaur}, wolves {Stt.numberMonster_wolf}, gamerun {Stt.gamerun}, level {Stt.levelnumber}-{Stt.levelchild_number}");
    Console.WriteLine($"timeScale {Time.timeScale}, stored sound {CSDL.getIPlayPref(CSDL.sound)} music {CSDL.getIPlayPref(CSDL.music)}, language {Localization.language}");
    // Every scene object is listed, inactive ones included.
    foreach (GameObject go in Engine.objects)
    {
        string shown = $"{go.name} [{go.tag}]{(go.activeSelf ? "" : " inactive")} at {go.transform.position}";
        if (go.GetComponent<UILabel>() is UILabel label) shown += $" text \"{label.text}\"";
        if (go.GetComponent<UIToggle>() is UIToggle toggle) shown += $" value {toggle.value}";
        if (go.GetComponent<EasyJoystick>() is EasyJoystick joystick) shown += $" enable {joystick.enable}";
        if (go.GetComponent<UIPopupList>() is UIPopupList list) shown += $" items {string.Join(",", list.items)} value {list.value}";
        if (go.GetComponent<EnergyBar>() is EnergyBar bar) shown += $" HP bar {bar.valueF:0.00}";
        // Only sources that are looping or still within their clip's length are listed.
        foreach (AudioSource source in go.GetComponents<AudioSource>().Where(s => s.isPlaying))
            shown += $"\n  playing {source.clip.name} at volume {source.volume}";
        Console.WriteLine(shown);
    }
}
