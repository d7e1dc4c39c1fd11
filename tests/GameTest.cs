using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does and drives it with the start's own commands.
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Host.Boot();
    }

    protected static Gameplay_Script_Handler Game
    {
        get { return Gameplay_Script_Handler.gsh; }
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    // Loads the level and acknowledges its objective, as a player does.
    protected static void Play(int level)
    {
        Run("level " + level, "wait 4.2", "press Ok_dailoug_pressed", "wait 0.6");
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    protected static int Count(string name)
    {
        return EngineLoop.objects.Count(o => o.name == name);
    }

    protected int Printed(string text)
    {
        return output.ToString().Split('\n').Count(line => line.Contains(text));
    }

    protected static void FireRockets(int count, string target)
    {
        for (int i = 0; i < count; i++)
        {
            Run("press fireFlakGun", "hit rocket " + target, "wait 0.02");
        }
    }

    // Flies level 1 at the engine's 50 m/s into the ocean, above the crash limit.
    protected static void CrashAtFifty()
    {
        Play(1);
        Run("press startEngine", "wait 3", "hit Jet0 Ocean");
    }

    // Sinks both battleships of level 2 and waits out the slow-motion ending.
    protected static void WinLevelTwo()
    {
        Play(2);
        FireRockets(2, "Hull2a");
        FireRockets(2, "Hull2b");
        Run("wait 2.1");
    }
}
