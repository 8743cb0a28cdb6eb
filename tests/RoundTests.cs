/*
 * Covers one round from setup to end: building the ground, hole and tees, aiming and shooting,
 * sinking, bounce streaks, killers and screen edges, and the pause menu. RoundTests holds the
 * sinking checks and DropIntoHole, which RoundJobTests also uses. Unlike Game.Sink, DropIntoHole
 * only places the ball and leaves the waiting to the caller.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Puts the ball over the hole centre, 0.5 above the top of its bounds, stops it and returns at
    /// once.
    /// </summary>
    internal static void DropIntoHole(Game game, int player)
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
            // One shot is taken first, so the sink counts as one shot and makes a hole-in-one. The
            // stick is then centred so no new aim starts.
            game.Run("stick 1 -0.2 -0.2", "press 1 x", "stick 1 0 0", "wait 0.1");
            DropIntoHole(game, 1);
            game.Run("wait 3");
            Assert.True(game.Ball(1).stats.sunk);
            Assert.Equal(1, game.Ball(1).stats.sunkShots);
            Assert.Contains("First In!", game.Printed);
            Assert.Contains("Hole-in-One!", game.Printed);
            // sunkBalls holds zero-based player indices, so player 1 appears as 0 and only once.
            // The sunk ball may no longer shoot.
            Assert.Equal(new[] { 0 }, HoleController.instance.sunkBalls.ToArray());
            Assert.False(game.Ball(1).shootingAllowed);
        }
    }

    [Fact]
    public void ASecondBallThatComesToRestOnTheFirstInTheCupIsSunkAndTheRoundEnds()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch(2);
            // Both balls are dropped on the same spot, so ball 2 settles on ball 1 in the cup, and
            // half a second later the round is over.
            game.Sink(1);
            game.Sink(2);
            Assert.True(game.Ball(2).stats.sunk);
            game.Run("wait 0.5");
            Assert.Equal(GameController.State.RoundScores, game.Controller.state);
        }
    }
}

public class RoundJobTests
{
    [Fact]
    public void AMatchBuildsGroundAcrossTheScreenWithOneHoleAndATeePerPlayerInTeeOrder()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // gui Moon picks Moon gravity and pad 3 joins. Options starts the match without the
            // 2-second wait that StartMatch adds, so the intro state can still be checked.
            game.Run("gui Moon", "press 3 x", "press 1 options");
            Assert.Equal(GameController.State.RoundIntro, game.Controller.state);
            Assert.False(game.Ball(1).shootingAllowed);
            Assert.Contains("Modifiers: Moon icon", game.Printed);
            Rect screen = Utils.ScreenRectInWorldCoords();
            // The ground collider's path must start at the screen's left edge and reach at least
            // its right edge.
            Vector2[] ground = Terraformer.instance.GetComponent<PolygonCollider2D>().GetPath(0);
            Assert.Equal(screen.xMin, ground.Min(p => p.x), 3);
            Assert.True(ground.Max(p => p.x) >= screen.xMax);
            Assert.Single(HoleController.instance.holes);
            Vector2 tee1 = game.Ball(1).GetTeeLocation(), tee3 = game.Ball(3).GetTeeLocation();
            // Tees run left to right in player order, all left of the hole centre. Pad 2 never
            // joined, so its ball is off.
            Assert.True(tee1.x < tee3.x && tee3.x < HoleController.instance.holes[0].bounds.center.x);
            Assert.False(game.Ball(2).gameObject.activeSelf);
            // After the 2-second countdown the ball may shoot and is still on its tee. Exactly
            // three lines must be the plain start beep, followed by one GO beep.
            game.Run("wait 2");
            Assert.True(game.Ball(1).shootingAllowed);
            Assert.Equal(tee3.x, game.Ball(3).transform.position.x, 1);
            Assert.Equal(3, game.Lines.Count(l => l == "Sound: start beep"));
            Assert.Contains("Sound: start beep GO", game.Printed);
        }
    }

    [Fact]
    public void TheStickAimsAndXShootsOppositeWithPowerFromTheTiltOnlyWhenTheBallMayShoot()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch();
            BallControl ball = game.Ball(1);
            Assert.True(ball.tutorialLeftStick.GetComponent<SpriteRenderer>().enabled);
            Assert.True(ball.ping.GetComponent<SpriteRenderer>().enabled);
            // A tilt of (-0.3, -0.4) has length 0.5, and X shoots the opposite way. The expected
            // velocity of 4.5 right and 6 up has length 7.5, which is 0.5 times the default power
            // scale of 15.
            game.Run("stick 1 -0.3 -0.4", "wait 0.05");
            Assert.Equal(BallControl.State.Aiming, ball.state);
            Assert.True(ball.tutorialShootButton.GetComponent<SpriteRenderer>().enabled);
            Assert.True(ball.GetComponent<LineRenderer>().positionCount > 0);
            game.Run("press 1 x");
            Assert.Equal(1, ball.numShots);
            Assert.Contains("Sound: hit", game.Printed);
            Vector2 v = ball.rigidbody.velocity;
            Assert.Equal(4.5f, v.x, 0.3f);
            Assert.Equal(6f, v.y, 0.5f);
            // R2 does nothing while the ball is still moving. Once the ball sleeps after 4
            // seconds, R2 shoots again, and a 0.5 tilt to the right gives more than 7 to the left.
            game.Run("press 1 r2");
            Assert.Equal(1, ball.numShots);
            game.Run("stick 1 0 0", "wait 4");
            Assert.True(ball.distanceTravelled > 3);
            Assert.True(ball.rigidbody.IsSleeping());
            game.Run("stick 1 0.5 0", "press 1 r2");
            Assert.Equal(2, ball.numShots);
            Assert.True(ball.rigidbody.velocity.x < -7);
        }
    }

    [Fact]
    public void XPressedInTheFrameTheRoundEndsWhileAimingDoesNotShoot()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // FirstSunk ends the round as soon as one ball is sunk.
            Game.Choose("RoundEnd", "FirstSunk");
            game.StartMatch(2);
            game.Run("stick 1 -0.3 -0.4", "wait 0.05");
            RoundTests.DropIntoHole(game, 2);
            // Zero-length waits step one frame at a time, up to 300, until the round state
            // changes, so the X press lands in the frame where the round ends.
            for (int i = 0; i < 300 && game.Controller.state == GameController.State.Round; i++) game.Run("wait 0");
            game.Run("press 1 x");
            Assert.Equal(0, game.Ball(1).numShots);
        }
    }

    [Fact]
    public void BounceStreaksFromTheThirdBouncePopUp()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            Game.Give("Bounce", "Bouncy");
            game.StartMatch();
            BallControl ball = game.Ball(1);
            // The bouncy ball is lifted 6 units, and the 7-second wait must then produce a
            // bounce-streak title.
            ball.transform.position += new Vector3(0, 6, 0);
            game.Run("wait 7");
            Assert.Contains("[Player1/Title] Bounce Streak", game.Printed);
        }
    }

    [Fact]
    public void KillersAndTheScreenEdgesSendTheBallBack()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch();
            BallControl ball = game.Ball(1);
            int retees = ball.reteeCount;
            // The second lava object has its collider switched on and is placed 3.25 above the
            // raised ball, so the contact happens within 0.02 seconds.
            LavaMovement sky = game.Controller.lavas[1];
            sky.collider.enabled = true;
            ball.transform.position += new Vector3(0, 3, 0);
            sky.transform.position = ball.transform.position + new Vector3(0, 3.25f, 0);
            game.Run("wait 0.02");
            // The contact costs one retee and puts the ball back at its tee, with the hiss and
            // respawn sounds.
            Assert.Equal(retees - 1, ball.reteeCount);
            Assert.Equal(ball.GetTeeLocation().x, ball.transform.position.x, 1);
            Assert.Contains("Sound: hiss", game.Printed);
            Assert.Contains("Sound: respawn", game.Printed);

            Rect screen = Utils.ScreenRectInWorldCoords();
            // Past the right edge the ball gets a random drop instead of a respawn. The drop is
            // counted once, and the ball reappears near the top of the screen within its width.
            ball.transform.position = new Vector3(screen.xMax + 1, 0, 0);
            game.Run("wait 0.05");
            Assert.Equal(1, ball.GetComponent<RandomDropIfGoingOffscreen>().dropCount);
            Assert.True(ball.transform.position.y > screen.yMax - 1 && screen.Contains(new Vector2(ball.transform.position.x, 0)));
        }
    }

    [Fact]
    public void OptionsPausesAndCircleRestartsSquareQuitsOptionsResumesEscapeEnds()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch();
            // Options pauses with time scale 0, so a one-second wait leaves the ball exactly where
            // it was.
            game.Run("press 1 options");
            Assert.Equal(GameController.State.PauseMenu, game.Controller.state);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("Paused", game.Printed);
            Vector3 at = game.Ball(1).transform.position;
            game.Run("wait 1", "press 1 options");
            Assert.Equal(GameController.State.Round, game.Controller.state);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(at, game.Ball(1).transform.position);
            // In the pause menu, circle restarts the round, giving the intro of round 2. Square
            // then quits to the menu and hides the balls, and escape asks the host to quit.
            game.Run("press 1 options", "press 1 circle");
            Assert.Equal(GameController.State.RoundIntro, game.Controller.state);
            Assert.Equal(2, game.Controller.round);
            game.Run("wait 2", "press 1 options", "press 1 square");
            Assert.Equal(GameController.State.Menu, game.Controller.state);
            Assert.False(game.Ball(1).gameObject.activeSelf);
            game.Run("key escape");
            Assert.True(Host.Quit);
        }
    }
}
