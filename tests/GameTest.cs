/*
 * Gives every test a freshly reset engine, a fixed random seed and a captured Console.Out, then
 * fails the test in Dispose if anything printed contains "error:" or any engine record starts with
 * "Error". The helpers run console-host commands, start scenes, and walk the player to a level's
 * mode choice or into play. Parallel runs are turned off because the engine and Console.Out are
 * shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fresh engine for each test, host commands as the console host runs them, and no error logged or printed.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Tweens are killed before Engine.Reset so none from the last test runs into this one, and
    /// seed 3 gives UnityEngine.Random the same sequence in every test.
    /// </summary>
    protected GameTest()
    {
        DG.Tweening.DOTween.Kill(null);
        Engine.Reset();
        UnityEngine.Random.InitState(3);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Assert.DoesNotContain("error:", output.ToString());
        Assert.DoesNotContain(Engine.Records, r => r.StartsWith("Error"));
    }

    protected static readonly string Default = D("IB0WC1wgAA0ARwYQ");
    protected static string D(string s) => EncryptManager.decode(s);
    protected static int Coins => GameSharedPref.GetCoin();
    protected static GameObject Grid => MapManager.Instance.transform.FindChild("Grid").gameObject;
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Any TweenAlpha value above zero counts as shown, so a popup that is still fading in already
    /// passes.
    /// </summary>
    protected static bool Shown(Component popup) => popup.GetComponent<TweenAlpha>().value > 0;
    protected static void Start(string scene, string ads = null) => Assert.True(Program.Start(scene, ads));

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
    }

    /// <summary>Runs one command and takes what it printed off the output, for the test to check.</summary>
    protected string Printed(string command)
    {
        System.Text.StringBuilder text = output.GetStringBuilder();
        // The captured text is cut back to where it started, so an expected error line is returned
        // to the test and never reaches Dispose's "error:" check.
        int start = text.Length;
        Program.Command(command);
        string printed = text.ToString(start, text.Length - start);
        text.Length = start;
        return printed;
    }

    protected static void Goes(string scene, params string[] commands)
    {
        Do(commands);
        Assert.Equal(scene, Engine.SceneName);
    }

    /// <summary>
    /// SetMaxLevel runs once per earlier level (four times for level 5) so that Level N can be
    /// clicked. The 0.5 s wait lets the mode panel appear before its button is clicked.
    /// </summary>
    protected static void Choose(int level, string mode = "ModeCasual")
    {
        for (int i = 1; i < level; i++)
            GameSharedPref.SetMaxLevel();
        Start(Constants.WORLD_SCENE);
        Do("click Level" + level, "wait 0.5", "click " + mode);
    }

    protected static void Play(int level, string mode = "ModeCasual")
    {
        Choose(level, mode);
        Do("click BtnPlay");
    }
}
