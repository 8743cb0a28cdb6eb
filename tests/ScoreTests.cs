/*
 * Ranks four players from stats written directly, without playing a round, and checks the order,
 * the headings, the formatted stats and which columns each player shows.
 */
using Xunit;

public class ScoreTests
{
    /// <summary>
    /// Writes only the stats the ranker reads; the ball never enters a hole.
    /// </summary>
    static void Sink(BallControl ball, int shots, float time)
    {
        ball.stats.sunkShots = shots;
        ball.stats.sunkTime = time;
    }

    [Fact]
    public void RanksByPriorityBreakingTiesWithTheNextCriterionLeavingOutDisabledPlayers()
    {
        using (var game = new Game())
        {
            game.Controller.playersEnabled = new[] { true, true, true, false };
            for (int p = 1; p <= 4; p++) game.Ball(p).stats.distanceToHole = 5;
            Sink(game.Ball(1), 3, 10);
            Sink(game.Ball(2), 2, 20);
            Sink(game.Ball(3), 2, 15);
            Sink(game.Ball(4), 1, 5);
            var ranker = (PlayerRanker)WorldModifiersList.instance["Ranking"]["Shots"].modifierInstance;

            ranker.CalcRanks();

            // Players 1 and 2 tie on 2 shots, and 15 s beats 20 s, which gives 2, 1, 0. Player 3's
            // single shot is ignored because the player is disabled, so that slot is -1. Equal
            // distances of 5 never decide anything.
            Assert.Equal(new[] { 2, 1, 0, -1 }, ranker.ranking);
            Assert.Equal(new[] { "Least Shots", "Quickest Time", "Closest to Hole", "", "" }, ranker.headingOrder);
            Assert.Equal(new[] { "2", "15.00s", "5m", "", "" }, ranker.stats[2]);
            // Player 1 needed time to lose the tie, player 0 is placed by shots alone, and
            // disabled player 3 shows nothing.
            Assert.Equal(new[] { true, true, false, false, false }, ranker.show[1]);
            Assert.Equal(new[] { true, false, false, false, false }, ranker.show[0]);
            Assert.Equal(new[] { false, false, false, false, false }, ranker.show[3]);
        }
    }
}
