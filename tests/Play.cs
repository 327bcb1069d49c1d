using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// loads a scene through example's scene building and runs it with the engine's frame loop
static class Play
{
    /// <summary>
    /// One writer shared by every test, hence the assembly's serial test run. Each Load replaces
    /// it, so Printed shows only the current test.
    /// </summary>
    static StringWriter output;

    public static string Printed => output.ToString();

    // a fresh start: new assets, a seeded random, the scene loaded and its first frame run
    public static void Load(string scene, int seed = 1)
    {
        Console.SetOut(output = new StringWriter());
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    public static int Count(string pattern) => Regex.Matches(Printed, pattern).Count;
}
