/*
 * Runs one game as a text-driven simulation. Main has Scenes build the named game, then passes
 * each line of standard input to Run, which turns it into frames of EngineLoop, a tap, a key
 * press, a reported contact or a printed dump of the scene. A tap or key is set and then followed
 * by exactly one frame, after which the engine lets it go. Reading stops as soon as a script asks
 * SceneManager for another scene; otherwise the end of input prints a final dump.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds one game's scene, then reads one command a line and plays the engine's part.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60;

    public static int Main(string[] args)
    {
        // Exit code 1 for a wrong argument count or a game name that Load refuses; with a wrong
        // count, Load is never called.
        if (args.Length != 1 || !Scenes.Load(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project host -- snake|memory|basketball|swap");
            return 1;
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                // A scene change ends the run with code 0 and skips the final dump.
                return 0;
            }
        }
        Run("show");
        return 0;
    }

    /// <summary>
    /// Runs one command; false once a script has loaded another scene.
    /// </summary>
    public static bool Run(string line)
    {
        // Runs of spaces are ignored, and a blank line gives an empty command, which matches no
        // branch and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        float seconds, x = 0, y = 0;

        if (command == "wait" && words.Length == 2 && TryNumber(words[1], out seconds))
        {
            // The frame count is seconds times 60, rounded to even on a tie. For example, wait 1
            // runs 60 frames and wait 0.01 runs 1 (from 0.6), while a wait of 1/120 s or less, or
            // below zero, runs none.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                EngineLoop.Frame(FrameTime);
            }
        }
        else if (command == "tap" && words.Length == 3 && TryNumber(words[1], out x) && TryNumber(words[2], out y))
        {
            // The stub camera maps a screen point to the same world point, so X and Y are world
            // coordinates.
            EngineLoop.Tap(new Vector3(x, y, 0));
            EngineLoop.Frame(FrameTime);
        }
        else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key)
            && key != KeyCode.None && Enum.IsDefined(key))
        {
            // IsDefined turns away numbers such as 7, which TryParse accepts as a KeyCode that no
            // member names.
            EngineLoop.Press(key);
            EngineLoop.Frame(FrameTime);
        }
        else if ((command == "trigger" || command == "collide") && words.Length == 3)
        {
            // No frame runs here: the handler is called at once, and anything it leaves for Update
            // shows only after a later wait, tap or key.
            Contact(command, words[1], words[2]);
        }
        else if (command == "show" && words.Length == 1)
        {
            Show();
        }
        else if (words.Length > 0)
        {
            Console.WriteLine("unknown command: " + line.Trim()
                + " (wait S, tap X Y, key Escape|LeftArrow|RightArrow|UpArrow|DownArrow, trigger A B, collide A B, show)");
        }

        // Checked after every command, so when a scene is asked for mid-wait, the rest of that
        // wait's frames still play before the run stops.
        if (SceneManager.requestedScene == null)
        {
            return true;
        }
        Console.WriteLine("scene " + SceneManager.requestedScene);
        return false;
    }

    /// <summary>
    /// A physics contact: the scripts of A get OnTriggerEnter2D with B's collider, or
    /// OnCollisionEnter2D with B.
    /// </summary>
    private static void Contact(string command, string nameA, string nameB)
    {
        // The first object of that name is taken, whether it is active or not.
        GameObject a = EngineLoop.objects.FirstOrDefault(o => o.name == nameA);
        GameObject b = EngineLoop.objects.FirstOrDefault(o => o.name == nameB);
        if (a == null || b == null)
        {
            Console.WriteLine("no object named " + (a == null ? nameA : nameB));
        }
        else if (command == "collide")
        {
            a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
        }
        else if (b.GetComponent<Collider2D>() == null)
        {
            Console.WriteLine(nameB + " has no Collider2D");
        }
        else
        {
            a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        }
    }

    /// <summary>
    /// Prints each active object with its position, its scale where it is not 1, its text or its fill, then the saved stars.
    /// </summary>
    private static void Show()
    {
        foreach (GameObject obj in EngineLoop.objects.Where(o => o.activeSelf))
        {
            string line = obj.name + " " + Number(obj.transform.position.x) + " " + Number(obj.transform.position.y);
            Vector3 scale = obj.transform.localScale;
            if (scale.x != 1 || scale.y != 1)
            {
                line += " scale " + Number(scale.x) + " " + Number(scale.y);
            }
            if (obj.GetComponent<Text>() is Text text)
            {
                line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            }
            if (obj.GetComponent<Image>() is Image image)
            {
                line += " fill " + Number(image.fillAmount);
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("saved stars: level 0 " + GameData.NumStarsGot(0) + ", level 1 " + GameData.NumStarsGot(1)
            + ", level 2 " + GameData.NumStarsGot(2) + ", level 5 " + GameData.NumStarsGot(5)
            + "; level 1 unlocked: " + (GameData.IsLevelUnlocked(1) ? "yes" : "no"));
    }

    private static bool TryNumber(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static string Number(float value)
    {
        // Adding 0 turns a negative zero into 0, so -0.001 prints 0, not -0; 2.456 prints 2.46 and
        // 3 prints 3.
        return (Math.Round(value, 2) + 0).ToString("0.##", CultureInfo.InvariantCulture);
    }
}
