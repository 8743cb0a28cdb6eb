/*
 * Checks each power-up by giving it to all players, starting a two-player match and pressing face
 * buttons while the ball is moving. InFlight does the shared setup: it aims player 1 with the
 * stick, shoots with X, and hands the Game back for the caller to dispose. Tests that need two
 * power-ups open one Game after another, so each starts from a fresh data folder.
 */
using UnityEngine;
using Xunit;

public class PowerUpTests
{
    /// <summary>
    /// Returns the game without disposing it, so every caller wraps it in using. Pass lets the two
    /// balls overlap instead of hitting each other.
    /// </summary>
    static Game InFlight(string powerUp)
    {
        var game = new Game();
        game.ToMenu();
        Game.Give("PowerUp", powerUp);
        Game.Give("Collisions", "Pass");
        game.StartMatch(2);
        // The stick points down and left and X shoots the opposite way, up and to the right. After
        // 0.2 seconds the ball is in the air.
        game.Run("stick 1 -0.3 -0.8", "wait 0.05", "press 1 x", "wait 0.2");
        return game;
    }

    [Fact]
    public void BlastPushesNearbyBallsAwayWithinItsUsesAndCooldown()
    {
        using (Game game = InFlight("Blast"))
        {
            BallControl me = game.Ball(1), other = game.Ball(2);
            // Player 2 is set 1.5 units right of player 1 and stopped, so any rightward speed
            // above 1 has to come from the blast.
            other.transform.position = me.transform.position + new Vector3(1.5f, 0, 0);
            other.rigidbody.velocity = Vector2.zero;
            game.Run("hold 1 circle", "wait 0.1", "release 1 circle");
            Assert.True(other.rigidbody.velocity.x > 1);
            // One use spent leaves 2. A square press right afterwards must not spend another.
            Assert.Equal(2, me.powerupUsesRemaining);
            game.Run("press 1 square");
            Assert.Equal(2, me.powerupUsesRemaining);
        }
    }

    [Fact]
    public void BlastWakesAndPushesABallAtRest()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Give("PowerUp", "Blast");
            game.StartMatch(2);
            BallControl me = game.Ball(1), other = game.Ball(2);
            // No shot is taken here. After 1.5 seconds the other ball must be asleep, so the blast
            // has to wake it and move it more than 0.05 to the right.
            other.transform.position = me.transform.position + new Vector3(1.5f, 0.3f, 0);
            game.Run("wait 1.5");
            Assert.True(other.rigidbody.IsSleeping());
            float before = other.transform.position.x;
            game.Run("hold 1 circle", "wait 0.1", "release 1 circle");
            Assert.True(other.transform.position.x > before + 0.05f);
        }
    }

    [Fact]
    public void AftertouchPushesAndSpinsWhileHeld()
    {
        using (Game game = InFlight("Aftertouch"))
        {
            BallControl ball = game.Ball(1);
            Vector2 before = ball.rigidbody.velocity;
            // Holding triangle for 0.3 seconds must raise the x speed by more than 1.
            game.Run("hold 1 triangle", "wait 0.3");
            Assert.True(ball.rigidbody.velocity.x > before.x + 1);
        }
        // A second game checks Spin: with the stick left and triangle held, the angular speed must
        // pass 100.
        using (Game game = InFlight("Spin"))
        {
            BallControl ball = game.Ball(1);
            game.Run("stick 1 -1 0", "hold 1 triangle", "wait 0.3");
            Assert.True(Mathf.Abs(ball.rigidbody.angularVelocity) > 100);
        }
    }

    [Fact]
    public void DoubleJumpFreezesTheBallInTheAirAndShootsAgainOnRelease()
    {
        using (Game game = InFlight("DoubleJump"))
        {
            BallControl ball = game.Ball(1);
            // Holding circle freezes the ball in the air. Releasing it with a new tilt fires a
            // second shot, which goes left because the stick points right.
            game.Run("hold 1 circle", "wait 0.3");
            Assert.Equal(Vector2.zero, ball.rigidbody.velocity);
            Assert.True(ball.isDoubleJumpInUse);
            game.Run("stick 1 0.5 -0.5", "release 1 circle");
            Assert.Equal(2, ball.numShots);
            Assert.True(ball.rigidbody.velocity.x < -3);
        }
    }

    [Fact]
    public void GrowChangesTheSizeAndStopHaltsTheBall()
    {
        using (Game game = InFlight("Grow"))
        {
            // Grow held for half a second must leave a scale between 1.4 and 1.6.
            game.Run("hold 1 square", "wait 0.5");
            Assert.InRange(game.Ball(1).transform.localScale.x, 1.4f, 1.6f);
        }
        using (Game game = InFlight("Stop"))
        {
            BallControl ball = game.Ball(1);
            // Stop halts the ball while square is held; after release it must be falling again,
            // with y speed below 0.
            game.Run("hold 1 square", "wait 0.3");
            Assert.Equal(Vector2.zero, ball.rigidbody.velocity);
            game.Run("release 1 square");
            Assert.True(ball.rigidbody.velocity.y < 0);
        }
        // With no power-up, holding all three buttons does nothing. No uses remain and the ball
        // keeps moving.
        using (Game game = InFlight("None"))
        {
            Vector3 scale = game.Ball(1).transform.localScale;
            game.Run("hold 1 square circle triangle", "wait 0.3");
            Assert.Equal(0, game.Ball(1).powerupUsesRemaining);
            Assert.NotEqual(Vector2.zero, game.Ball(1).rigidbody.velocity);
        }
    }
}
