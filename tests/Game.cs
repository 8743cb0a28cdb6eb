using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the scene as the host does, in a new data folder, and drives it with typed commands.</summary>
public class Game : IDisposable
{
    public readonly StringWriter screen = new StringWriter();
    public readonly string data = Path.Combine(Path.GetTempPath(), "golf-tests-" + Guid.NewGuid().ToString("N"));

    public Game(int seed = 1, bool start = true)
    {
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
        Environment.SetEnvironmentVariable("GAME_SEED", seed.ToString());
        Host.output = screen;
        if (start) Host.Start();
    }

    public void Run(params string[] commands) { foreach (string c in commands) Host.Run(c); }

    /// <summary>Skips the splash and the title-safe screen.</summary>
    public void ToMenu() { Run("press 1 x", "press 1 x", "wait 0.2"); }

    /// <summary>From the menu: joins the given pads and starts a match, waiting for the countdown.</summary>
    public void StartMatch(params int[] pads)
    {
        foreach (int p in pads) Run("press " + p + " x");
        Run("press 1 options", "wait 2");
    }

    /// <summary>Picks a world setting as the custom-game screen does, switching the group's others off.</summary>
    public static void Choose(string group, string setting) { WorldModifiersList.instance[group][setting].callback(true, -1); }

    /// <summary>Gives a ball setting to one player (0-3), or to all four with -1, as the custom-game screen does.</summary>
    public static void Give(string group, string setting, int player = -1) { BallModifiersList.instance[group][setting].Apply(true, player, true); }

    /// <summary>Drops a player's ball into the hole and waits until it is sunk.</summary>
    public void Sink(int player)
    {
        Hole hole = HoleController.instance.holes[0];
        BallControl ball = Ball(player);
        ball.transform.position = new Vector3(hole.bounds.center.x, hole.bounds.max.y + 0.4f, 0);
        ball.rigidbody.velocity = Vector2.zero;
        for (int i = 0; i < 40 && !ball.stats.sunk; i++) Run("wait 0.1");
    }

    /// <summary>Sinks the balls in this order, so the first wins the round, and presses X through the scores.</summary>
    public void PlayRound(params int[] order)
    {
        foreach (int p in order) Sink(p);
        Run("wait 0.2");
        for (int i = 0; i < 30 && Controller.state == GameController.State.RoundScores; i++) Run("press 1 x", "wait 0.2");
    }

    public string Printed { get { return screen.ToString(); } }
    public string[] Lines { get { return Printed.Split('\n').Select(l => l.TrimEnd('\r')).ToArray(); } }
    public GameController Controller { get { return GameController.instance; } }
    public BallControl Ball(int player) { return GameController.instance.balls[player - 1]; }

    public void Dispose()
    {
        Host.output = Console.Out;
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}
