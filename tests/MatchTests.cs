/*
 * Plays whole matches and checks how each one ends: at the round limit, at a score limit, under
 * the leader-must-win rule and under the tie-break rule. Each test starts a fresh Game in its own
 * data folder and goes to the menu. It then picks settings with Choose and Give before StartMatch,
 * because StartMatch is what carries them into the match. Rounds are driven with PlayRound or
 * Sink, and the controller state, the printed screen text and the saved preferences are read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Fact]
    public void AMatchEndsAtTheRoundLimitWithStarsThenThePromptAndTheUnlockPopupsOfTheFirstTwoMatches()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // All three matches run in one Game, so the data folder and MATCHES_PLAYED carry over
            // between them. An unlock popup is expected after the first and second match, and the
            // third goes straight back to the menu.
            for (int match = 1; match <= 3; match++)
            {
                game.StartMatch();
                game.PlayRound(1);
                game.PlayRound(1);
                // The third round uses Sink rather than PlayRound, so the scores are not pressed
                // through. The 8 second wait lets the match-end screen with its main-menu prompt
                // appear.
                game.Sink(1);
                game.Run("wait 8");
                Assert.Equal(GameController.State.RoundScores, game.Controller.state);
                // A particle system emitting at rate 10 is what marks the stars as shown.
                Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.emissionRate == 10);
                Assert.Contains("[MainMenuPrompt/MainMenuText] X: main menu", game.Printed);
                game.Run("press 1 x", "wait 0.1");
                if (match == 1) Assert.True(game.Controller.unlockGameVariantsPopup.gameObject.activeSelf);
                if (match == 2) Assert.True(game.Controller.unlockCustomGamePopup.gameObject.activeSelf);
                // In the first two matches one more X press dismisses the popup before the menu is
                // reached.
                if (match < 3) game.Run("press 1 x", "wait 0.1");
                Assert.Equal(GameController.State.Menu, game.Controller.state);
                Assert.Equal(match, PlayerPrefs.GetInt("MATCHES_PLAYED"));
            }
        }
    }

    [Fact]
    public void AMatchEndsWhenAPlayerReachesTheScoreLimit()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // With Score10 and the Winner points rule, a score of 9 plus one round win gives
            // exactly 10, so a single round ends the match.
            Game.Choose("MatchEnd", "Score10");
            Game.Choose("Points", "Winner");
            game.StartMatch();
            game.Ball(1).score = 9;
            game.Sink(1);
            game.Run("wait 8");
            Assert.Contains("X: main menu", game.Printed);
            Assert.Equal(10, game.Ball(1).score);
        }
    }

    [Fact]
    public void ALeaderWhoDidNotWinTheRoundDoesNotEndTheMatch()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // Pass is given to all four players because Sink drops both balls on the same spot.
            // Player 1 wins rounds one and two and player 2 wins round three, so player 1 leads
            // without winning the last round and play goes on to round 4.
            Game.Choose("MatchRules", "LeaderWins");
            Game.Give("Collisions", "Pass");
            game.StartMatch(2);
            game.PlayRound(1, 2);
            game.PlayRound(1, 2);
            game.PlayRound(2, 1);
            Assert.Contains("[Player1/Title] Leading, But Not Winning", game.Printed);
            Assert.Equal(4, game.Controller.round);
            // Player 1 wins round four and so leads and wins together, which ends the match.
            game.Sink(1); game.Sink(2);
            game.Run("wait 8");
            Assert.Contains("X: main menu", game.Printed);
        }
    }

    [Fact]
    public void ATieForTheLeadIsDeniedAndATiebreakerIsPlayed()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Choose("MatchRules", "BreakTies");
            Game.Choose("MatchEnd", "Score10");
            Game.Give("Collisions", "Pass");
            game.StartMatch(2);
            // Scores of 7 and 8 are set so that the round, won by player 1 with player 2 second,
            // leaves the two level at the top with the score limit of 10 reached.
            game.Ball(1).score = 7; game.Ball(2).score = 8;
            game.PlayRound(1, 2);
            Assert.Contains("[Player1/Title] Denied Victory!", game.Printed);
            Assert.Contains("[Player2/Title] Denied Victory!", game.Printed);
            // Both players see the denial titles first; 1.5 seconds later the tiebreaker is
            // announced and play is back in the Round state.
            game.Run("wait 1.5");
            Assert.Contains("[Everyone/Title] Tiebreaker!", game.Printed);
            Assert.Equal(GameController.State.Round, game.Controller.state);
        }
    }
}
