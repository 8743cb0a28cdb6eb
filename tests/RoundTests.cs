using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    static void DropIntoHole(Game game, int player)
    {
        Hole hole = HoleController.instance.holes[0];
        BallControl ball = game.Ball(player);
        ball.transform.position = new Vector3(hole.bounds.center.x, hole.bounds.max.y + 0.5f, 0);
        ball.rigidbody.velocity = Vector2.zero;
    }

    [Fact]
    public void ABallThatComesToRestInTheHoleIsSunkOnce()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch(2);
            game.Run("stick 1 -0.2 -0.2", "press 1 x", "stick 1 0 0", "wait 0.1");
            DropIntoHole(game, 1);
            game.Run("wait 3");
            Assert.True(game.Ball(1).stats.sunk);
            Assert.Equal(1, game.Ball(1).stats.sunkShots);
            Assert.Contains("First In!", game.Printed);
            Assert.Contains("Hole-in-One!", game.Printed);
            Assert.Equal(new[] { 0 }, HoleController.instance.sunkBalls.ToArray());
            Assert.False(game.Ball(1).shootingAllowed);
        }
    }
}
