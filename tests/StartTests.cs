/*
 * Boots the game from its splash screen with pad input and checks the state sequence, which balls
 * joined and that a shot moves the ball. It also checks that each malformed command prints an
 * error without stopping the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootsToARoundAndAShotMovesTheBall()
    {
        using (var game = new Game())
        {
            game.Run("wait 1", "press 1 x", "wait 0.5", "press 1 x", "wait 0.5", "press 2 x", "press 1 options", "wait 2.5");
            string[] order = { "State: Splash", "State: TitleSafe", "State: Menu", "State: RoundIntro", "Get Ready... 3", "Get Ready... 2", "Get Ready... 1", "State: Round", "GOLF!" };
            int at = 0;
            // The order is checked as a subsequence: each entry must appear in a later line than
            // the previous match, and other lines may come between.
            foreach (string line in game.Lines) if (at < order.Length && line.Contains(order[at])) at++;
            Assert.Equal(order.Length, at);
            Assert.True(game.Ball(1).gameObject.activeSelf && game.Ball(2).gameObject.activeSelf);
            Assert.False(game.Ball(3).gameObject.activeSelf);

            Vector3 before = game.Ball(1).transform.position;
            // A stick held toward negative x fires the ball toward positive x by more than one
            // unit.
            game.Run("stick 1 -0.7 -0.5", "press 1 x", "stick 1 0 0", "wait 0.5");
            Assert.Equal(1, game.Ball(1).numShots);
            Assert.True(game.Ball(1).transform.position.x > before.x + 1);
        }
    }

    [Fact]
    public void BadCommandsAreAnsweredAndTheRunGoesOn()
    {
        using (var game = new Game())
        {
            game.Run("jump", "press 5 x", "press 1 nose", "wait soon", "type hello");
            // Each of the five bad commands gives exactly one Error line.
            Assert.Equal(5, game.Lines.Count(l => l.StartsWith("Error: ")));
            game.ToMenu();
            Assert.Contains("State: Menu", game.Printed);
        }
    }
}
