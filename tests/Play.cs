using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene with the example's own commands, in a home folder of its own.</summary>
static class Play
{
    public static readonly string Home = Directory.CreateTempSubdirectory("game").FullName;
    public static readonly List<string> Reports = new List<string>();
    public static string Prefs => Path.Combine(Home, "prefs.txt");

    static Play()
    {
        Environment.SetEnvironmentVariable("HOME", Home);
        Directory.SetCurrentDirectory(Home);
        Host.report = Reports.Add;
    }

    public static void Start(bool editor = false, bool keepPrefs = false)
    {
        if (!keepPrefs) File.Delete(Prefs);
        Reports.Clear();
        Program.Start(editor, Prefs, 1);
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    public static void Click(float x, float y, float hold = 0.1f) =>
        Run($"mouse {x} {y}", "down", $"wait {hold}", "up", "wait 0.1");

    public static void OpenMenu() => Run("wait 0.2", "mouse 40 35", "wait 0.2");

    public static void StartRound()
    {
        OpenMenu();
        Click(100, 75);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static GuiRecord Gui(string text) => GUI.records.FirstOrDefault(r => r.text == text);

    public static GameObject[] Named(string name) => Host.Live().Where(o => o.name == name).ToArray();

    public static GameObject Board() => Named("GameTarget(Clone)").Single();

    /// <summary>Whether the high-score row with the text shows in some of the next frames and not in others.</summary>
    public static bool Blinks(string text)
    {
        var shown = Enumerable.Range(0, 20).Select(_ =>
        {
            Run("wait 0.02");
            return GUI.records.Any(r => r.text == text && r.rect.x == 650);
        }).ToList();
        return shown.Contains(true) && shown.Contains(false);
    }

    /// <summary>Runs frames until the condition holds, for at most the seconds given.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int frames = 0; !condition(); frames++)
        {
            Assert.True(frames * Time.deltaTime < seconds, "timed out");
            Host.Frame();
        }
    }

    /// <summary>A free ball from the launcher's first template, moving at the velocity given.</summary>
    public static GameObject Ball(Vector3 position, Vector3 velocity, bool gravity)
    {
        var ball = UnityEngine.Object.Instantiate(Get<LauncherAction>("Launcher").itsGameBalls[0], position, Quaternion.identity);
        var body = ball.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.useGravity = gravity;
        body.velocity = velocity;
        return ball;
    }

    /// <summary>A ball that moves straight into the board, offset along its face, from 0.1 in front.</summary>
    public static void Shoot(GameObject board, float offset)
    {
        Ball(board.transform.TransformPoint(new Vector3(offset, 0, -0.1f)), board.transform.TransformDirection(Vector3.forward) * 10, false);
        Run("wait 0.02");
    }
}
