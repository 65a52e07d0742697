using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a game through the host: a fresh scene with no saved data, typed commands, and what they
/// print.
/// </summary>
public static class Play
{
    public static void Load(string game)
    {
        GameData.ClearSaveData();
        Assert.True(Scenes.Load(game));
    }

    /// <summary>
    /// Runs the commands until one loads another scene, and returns what they printed.
    /// </summary>
    public static string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            lines.All(Program.Run);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        return EngineLoop.objects.First(o => o.name == name);
    }

    public static Vector3 Position(string name)
    {
        return Find(name).transform.position;
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    public static string Tap(Vector3 point)
    {
        return Run(FormattableString.Invariant($"tap {point.x} {point.y}"));
    }

    /// <summary>
    /// Reads a script's private field, such as the order the player must follow.
    /// </summary>
    public static T Field<T>(object script, string name)
    {
        return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }
}
