/*
 * Plays short rounds under each round-end rule and checks when the state moves from Round to
 * RoundScores and which warnings the log shows. It then checks the scoreboard's text, points,
 * column dimming and the next round's tee order, and that x presses cut the scoreboard's waits
 * short.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreboardTests
{
    [Fact]
    public void EachRoundEndRuleEndsTheRoundOnceWithItsWarnings()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Give("Collisions", "Pass");
            game.StartMatch(2);
            // Under the default rule, one of two players sinking leaves the round running; the
            // second sink ends it.
            game.Sink(1);
            Assert.Equal(GameController.State.Round, game.Controller.state);
            game.Sink(2);
            game.Run("wait 0.1");
            Assert.Equal(GameController.State.RoundScores, game.Controller.state);
        }
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Choose("RoundEnd", "FirstSunk");
            game.StartMatch(2);
            game.Sink(2);
            game.Run("wait 0.1");
            Assert.Equal(GameController.State.RoundScores, game.Controller.state);
        }
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Choose("RoundEnd", "FirstSunkPlusTime");
            game.StartMatch(2);
            // After player 2 sinks, only player 1 is told to hurry; the round outlasts 3 seconds
            // and ends by 6.
            game.Sink(2);
            game.Run("wait 3");
            Assert.Contains("[Player1/Title] Hurry Up!", game.Printed);
            Assert.DoesNotContain("[Player2/Title] Hurry Up!", game.Printed);
            Assert.Equal(GameController.State.Round, game.Controller.state);
            game.Run("wait 3");
            Assert.Equal(GameController.State.RoundScores, game.Controller.state);
        }
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Choose("RoundEnd", "ShotLimit");
            game.StartMatch();
            for (int shot = 1; shot <= 5; shot++)
            {
                game.Run("stick 1 0.1 -0.1", "wait 0.1", "press 1 x", "stick 1 0 0", "wait 3");
                // The Player1 prefix is cut so that "[Text] 3" can be matched after the second
                // shot; five shots end the round.
                if (shot == 2) Assert.Contains("[Text] 3", game.Lines.Where(l => l.StartsWith("[Player1/")).Select(l => l.Replace("[Player1/", "[")).ToArray());
            }
            Assert.Contains("[Player1/Title] You are Running Out of Shots!", game.Printed);
            Assert.Equal(GameController.State.RoundScores, game.Controller.state);
        }
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Choose("RoundEnd", "TimeLimit");
            game.StartMatch();
            // No warning appears by 19 seconds, one for everyone appears by 21, and by 31 the
            // round is over with a buzzer.
            game.Run("wait 19");
            Assert.DoesNotContain("Time is Running Out!", game.Printed);
            game.Run("wait 2");
            Assert.Contains("[Everyone/Title] Time is Running Out!", game.Printed);
            Assert.Equal(GameController.State.Round, game.Controller.state);
            game.Run("wait 10");
            Assert.Equal(GameController.State.RoundScores, game.Controller.state);
            Assert.Contains("Sound: buzzer", game.Printed);
        }
    }

    [Fact]
    public void TheScoreboardShowsTheRankersColumnsPointsAndTheNewOrder()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Choose("TeeOrder", "RoundWinnerToLoser");
            Game.Give("Collisions", "Pass");
            game.StartMatch(2, 3);
            // Sinking in the order 3, 2, 1 gives the first in +3 and the last +1, so the scores
            // become 1, 2, 3.
            game.Sink(3);
            game.Sink(2);
            game.Sink(1);
            game.Run("wait 6");
            Assert.Contains("[Headings/Heading1] Least Shots", game.Printed);
            Assert.Contains("[Row3/P3Points] +3", game.Printed);
            Assert.Contains("[Row1/P1Points] +1", game.Printed);
            // The distance column is dimmed to alpha 0.33 while the time column stays at full
            // alpha.
            Assert.Equal(0.33f, GameObject.Find("P3ToHole").GetComponent<Text>().color.a, 2);
            Assert.Equal(1f, GameObject.Find("P3Time").GetComponent<Text>().color.a, 2);
            Assert.Equal(new[] { 1, 2, 3 }, game.Controller.balls.Take(3).Select(b => b.score).ToArray());
            // Player 3 moves from last to first tee, and player 1 moves the other way.
            Assert.Contains("[Player3/Title] Last-to-First!", game.Printed);
            Assert.Contains("[Player1/Title] First-to-Last!", game.Printed);
            Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.emissionRate == 15);
            Assert.Contains("[NextRoundPrompt/NextRoundText] X: next round", game.Printed);
            game.Run("press 1 x", "wait 0.1");
            Assert.Equal(GameController.State.RoundIntro, game.Controller.state);
            float[] tees = game.Controller.balls.Take(3).Select(b => b.GetTeeLocation().x).ToArray();
            // Tee x now falls from ball 3 to ball 1, so the winner tees leftmost.
            Assert.True(tees[2] < tees[1] && tees[1] < tees[0]);
        }
    }

    [Fact]
    public void XSkipsTheScoreboardsWaits()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch();
            game.Sink(1);
            // Four presses and 0.2 seconds are enough for the score of 3 to be awarded, where the
            // test above waited 6 seconds.
            game.Run("press 1 x", "press 1 x", "press 1 x", "press 1 x", "wait 0.2");
            Assert.Equal(3, game.Ball(1).score);
        }
    }
}
