// Base of the tests: a fresh data folder and English texts per test, the game booted through the
// example's player, its printed output captured. The game keeps static singletons: no parallel tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> Output = new List<string>();
    protected readonly string DataDir = Directory.CreateTempSubdirectory("exam-test").FullName;
    protected Session Session;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Player.m_Output = Output.Add;
    }

    /// <summary>Starts the game (again) and runs a second of frames: the start window is open.</summary>
    protected void Boot()
    {
        Session = new Session();
        Run("wait 1");
    }

    protected void Run(params string[] Lines)
    {
        foreach (var Line in Lines) Session.Run(Line);
    }

    /// <summary>The lines `show` prints now.</summary>
    protected List<string> Show()
    {
        int From = Output.Count;
        Run("show");
        return Output.Skip(From + 1).ToList();
    }

    /// <summary>The lines printed by these commands.</summary>
    protected List<string> Printed(params string[] Lines)
    {
        int From = Output.Count;
        Run(Lines);
        return Output.Skip(From).ToList();
    }

    protected static T Window<T>(WindowName Name) where T : WindowBase { return WindowManager.Instance.GetWindow<T>(Name); }

    protected static bool IsOpen(WindowName Name)
    {
        var Window = WindowManager.Instance.GetWindow<WindowBase>(Name);
        return Window != null && Window.gameObject.activeInHierarchy;
    }

    protected void NoErrors()
    {
        Assert.DoesNotContain(Output, Line => Line.StartsWith("exception:") || Line.StartsWith("error:"));
    }

    public void Dispose()
    {
        Player.m_Output = Console.WriteLine;
        Player.Reset();
        Directory.Delete(DataDir, true);
    }
}
