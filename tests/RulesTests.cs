/*
 * Checks the rules a round rests on by driving a Game through key presses and by writing fields
 * directly: the ground collider and tee positions built for a round, the orders each
 * PlayerTeeOrder variant computes, and what a ball's shoot and sunk condition parts answer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the round jobs rest on: terrain, tee order, shoot and sunk conditions.</summary>
public class RulesTests
{
    /// <summary>
    /// First throws when no world modifier has the id, so a renamed id fails the test at once.
    /// </summary>
    static T World<T>(string id) where T : Modifier { return (T)WorldModifiersList.instance.GetComponents<Modifier>().First(m => m.id == id); }
    static T BallPart<T>(BallControl ball) where T : Component { return ball.GetComponent<T>(); }

    [Fact]
    public void GroundIsOneClosedOutlineWithinItsHeightRangeWithTheHoleAfterTheTees()
    {
        using (var game = new Game(3))
        {
            game.ToMenu();
            Game.Choose("Height", "High");
            Game.Choose("Shape", "Hill");
            // Pads 2 to 4 join with x and pad 1 starts with options, so all four players are
            // enabled for the tee checks.
            game.Run("press 2 x", "press 3 x", "press 4 x", "press 1 options");
            Rect screen = Utils.ScreenRectInWorldCoords();
            Vector2[] ground = Terraformer.instance.GetComponent<PolygonCollider2D>().GetPath(0);
            // The last point sits directly below the first, on the screen's lower edge, so the
            // outline closes.
            Assert.Equal(ground[0].x, ground[ground.Length - 1].x, 3);
            Assert.Equal(screen.yMin, ground[ground.Length - 1].y, 3);
            // The 0.01 margin leaves out the points on the bottom edge, so only the surface is
            // measured.
            var top = ground.Where(p => p.y > screen.yMin + 0.01f).ToArray();
            Assert.True(top.Max(p => p.y) - top.Min(p => p.y) <= screen.height * TerrainHeightRange.maxHeight + 1.01f);
            Assert.Single(HoleController.instance.holes);
            float hole = HoleController.instance.holes[0].bounds.center.x;
            float[] tees = game.Controller.balls.Select(b => b.GetTeeLocation().x).ToArray();
            // Tees run strictly left to right in player order, and all of them lie left of the
            // hole.
            Assert.True(tees[0] < tees[1] && tees[1] < tees[2] && tees[2] < tees[3] && tees[3] < hole);
            Assert.Equal(new[] { 0, 1, 2, 3 }, World<PlayerTeeOrder>("TeeController").playerToTee);
        }
    }

    [Fact]
    public void TeeOrdersPutEnabledPlayersFirstInTheirOrder()
    {
        using (var game = new Game())
        {
            // Player 1 is off, so enabled players 0, 2 and 3 come first in index order and -1
            // fills the last slot.
            game.Controller.playersEnabled = new[] { true, false, true, true };
            var controller = World<PlayerTeeOrder>("TeeController");
            controller.CalculateTeeOrder();
            Assert.Equal(new[] { 0, 2, 3, -1 }, controller.playerToTee);

            controller.playerToTee = new[] { 1, 0, 3, 2 };
            game.Controller.playersEnabled = new[] { true, false, true, false };
            // Start from 1, 0, 3, 2 with players 1 and 3 off: enabled 0 and 2 move to the front in
            // the order they already held, followed by 3 and 1.
            controller.RemoveInactiveBalls();
            Assert.Equal(new[] { 0, 2, 3, 1 }, controller.playerToTee);

            game.Controller.playersEnabled = new[] { true, true, true, false };
            // The expected arrays read Ball(n) as player n-1. Players 0, 1 and 2 hold 5, 1 and 3
            // points, so losing first gives 1, 2, 0 and winning first gives 0, 2, 1. Disabled
            // player 3 keeps the last slot instead of -1.
            game.Ball(1).score = 5; game.Ball(2).score = 1; game.Ball(3).score = 3;
            var losingFirst = World<PlayerTeeOrder>("TeeLosingToWinning");
            losingFirst.CalculateTeeOrder();
            Assert.Equal(new[] { 1, 2, 0, 3 }, losingFirst.playerToTee);
            var winningFirst = World<PlayerTeeOrder>("TeeWinningToLosing");
            winningFirst.CalculateTeeOrder();
            Assert.Equal(new[] { 0, 2, 1, 3 }, winningFirst.playerToTee);

            // Winner to loser copies the ranking 2, 0, 1, and loser to winner reverses it; -1
            // stays last in both.
            ScoreController.instance.ranking = new[] { 2, 0, 1, -1 };
            var roundLoserFirst = World<PlayerTeeOrder>("TeeRoundLoserToWinner");
            roundLoserFirst.CalculateTeeOrder();
            Assert.Equal(new[] { 1, 0, 2, -1 }, roundLoserFirst.playerToTee);
            var roundWinnerFirst = World<PlayerTeeOrder>("TeeRoundWinnerToLoser");
            roundWinnerFirst.CalculateTeeOrder();
            Assert.Equal(new[] { 2, 0, 1, -1 }, roundWinnerFirst.playerToTee);
        }
    }

    [Fact]
    public void ShootAndSunkConditionsFollowTheBallsMotionAndContacts()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            game.StartMatch();
            BallControl ball = game.Ball(1);
            // At speed 3, with no contact and no bounce, no shoot condition lets the player shoot.
            ball.rigidbody.velocity = new Vector2(3, 0);
            ball.isTouchingSomething = false;
            ball.bouncesThisShot = 0;
            Assert.False(BallPart<ShootConditionSleeping>(ball).CanShoot());
            Assert.False(BallPart<ShootConditionMovingSlowly>(ball).CanShoot());
            Assert.False(BallPart<ShootConditionWhenTouchingSomething>(ball).CanShoot());
            Assert.False(BallPart<ShootConditionAfterBounce>(ball).CanShoot());
            ball.isTouchingSomething = true;
            // With contact, speed 3 counts as slow while speed 6 does not, so the slow threshold
            // lies between them.
            Assert.True(BallPart<ShootConditionMovingSlowly>(ball).CanShoot());
            Assert.True(BallPart<ShootConditionWhenTouchingSomething>(ball).CanShoot());
            ball.rigidbody.velocity = new Vector2(6, 0);
            Assert.False(BallPart<ShootConditionMovingSlowly>(ball).CanShoot());
            ball.isTouchingSomething = false;
            ball.bouncesThisShot = 1;
            Assert.True(BallPart<ShootConditionAfterBounce>(ball).CanShoot());
            ball.rigidbody.Sleep();
            Assert.True(BallPart<ShootConditionSleeping>(ball).CanShoot());

            ball.state = BallControl.State.Moving;
            ball.enteredHoleTime = 1.5f;
            // The ball is still moving, so it meets only the entered-hole condition, which reports
            // the stored 1.5.
            Assert.False(BallPart<SunkConditionAtRestInHole>(ball).SunkCondition());
            Assert.True(BallPart<SunkConditionEnteredHole>(ball).SunkCondition());
            Assert.Equal(1.5f, BallPart<SunkConditionEnteredHole>(ball).SunkTime());
            ball.state = BallControl.State.Idle;
            Assert.True(BallPart<SunkConditionAtRestInHoleEnteredTime>(ball).SunkCondition());
            // The plain at-rest condition reports the current level time, not the entry time.
            Assert.Equal(Time.timeSinceLevelLoad, BallPart<SunkConditionAtRestInHole>(ball).SunkTime());
        }
    }
}
