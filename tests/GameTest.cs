using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example host, as the program does, in a folder of its own for
/// Users.dat, and returns what it printed.
/// </summary>
public abstract class GameTest
{
    protected static readonly string[] ToLevel1 = { "return", "type Ann", "return" };
    protected static readonly string[] WinLevel = { "touch WiningArea", "stand GoalPillar", "- 105" };
    protected static readonly string[] ToLevel3 = ToLevel1.Concat(WinLevel).Append("return").Append("touch Goodie1").Concat(WinLevel).Append("return").ToArray();

    readonly StringWriter output = new StringWriter();
    Host host;

    protected GameTest()
    {
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bird-game-tests")).FullName;
        File.Delete("Users.dat");
    }

    /// <summary>Runs the commands, starting the program where none runs; what it printed since the last call.</summary>
    protected string Play(params string[] commands)
    {
        if (host == null)
        {
            Console.SetOut(output);
            Console.SetError(TextWriter.Null);
            host = new Host();
        }
        foreach (string command in commands) host.Run(command);
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>The next Play starts the program anew.</summary>
    protected void Restart() => host = null;

    /// <summary>Steps the game, the keys held, and gives the wing's widest turn from where it was, in degrees.</summary>
    protected static double WidestTurn(Transform wing, int steps, params KeyCode[] keys)
    {
        Quaternion from = wing.localRotation;
        double widest = 0;
        Engine.Keys.UnionWith(keys);
        for (int i = 0; i < steps; i++)
        {
            Engine.Step();
            Quaternion to = wing.localRotation;
            double dot = Math.Abs(from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w);
            widest = Math.Max(widest, 2 * Math.Acos(Math.Min(dot, 1)) * 180 / Math.PI);
        }
        Engine.Keys.Clear();
        return widest;
    }

    protected static T Script<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    protected static Transform Bird => GameObject.Find("Bird").transform;
}
