/*
 * Reads commands from standard input and drives the game through EngineHost: it sets the prefs
 * file, registers the scene builders, loads Intro and runs a frame before the first command. Each
 * line is echoed, then split into a command word and its argument. Click, back and key act and
 * then run one frame; wait hands its seconds to EngineHost.Run; show only reads objects. The loop
 * ends at end of input or once EngineHost reports a quit request, and prefs are saved either way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's player's part: starts the game at its first scene, runs frames and takes typed
/// commands, one a line: wait SECONDS, click PATH, back, key NAME, show PATH, quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument names the prefs file; with no argument it is prefs.json beside the
        // program.
        EngineHost.PrefsFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "prefs.json");
        Scenes.Register();
        Application.LoadLevel("Intro");
        EngineHost.Frame();

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // At most two parts, so a path with spaces stays whole: "click Canvas/My Button" gives
            // "click" and "Canvas/My Button".
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait":
                    // A missing or unreadable number falls through to the help line instead of
                    // waiting.
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) goto default;
                    EngineHost.Run(seconds);
                    break;
                case "click":
                    GameObject target = Find(argument);
                    // A path that is not found still runs a frame.
                    if (target == null) Console.WriteLine(argument + ": not found");
                    else EngineHost.Click(target);
                    EngineHost.Frame();
                    break;
                case "back":
                    EngineHost.Press("Cancel");
                    EngineHost.Frame();
                    break;
                case "key":
                    EngineHost.Press(argument);
                    EngineHost.Frame();
                    break;
                case "show":
                    Console.WriteLine(Show(argument));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                // A blank line is echoed and otherwise ignored.
                case "":
                    break;
                default:
                    Console.WriteLine("Commands: wait SECONDS, click PATH, back, key NAME, show PATH, quit");
                    break;
            }
        }
        PlayerPrefs.Save();
        Console.WriteLine("Quit in scene " + Application.loadedLevelName);
    }

    /// <summary>
    /// The object at path, inactive ones too: the longest active part of the path is found first.
    /// </summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // Unity's GameObject.Find skips inactive objects, so prefixes are tried from longest to
        // shortest; for "Canvas/PopUps/PopUpShop/ButtonExit" with PopUpShop inactive,
        // "Canvas/PopUps" is found and transform.Find then reaches the inactive rest.
        for (int i = parts.Length; i > 0; i--)
        {
            GameObject found = GameObject.Find(string.Join("/", parts.Take(i)));
            if (found != null)
            {
                return i == parts.Length ? found : found.transform.Find(string.Join("/", parts.Skip(i)))?.gameObject;
            }
        }
        return null;
    }

    static string Show(string path)
    {
        GameObject target = Find(path);
        if (target == null)
        {
            return path + ": not found";
        }
        string shown = path + ": active=" + target.activeInHierarchy;
        Text text = target.GetComponent<Text>();
        if (text != null)
        {
            shown += " text=\"" + text.text + "\"";
        }
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            // Shown as on only when the Button is both enabled and interactable.
            shown += " button=" + (button.enabled && button.interactable ? "on" : "off");
        }
        return shown;
    }
}
