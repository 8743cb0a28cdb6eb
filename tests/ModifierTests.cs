/*
 * Checks that ball settings given to one player, and world settings chosen for the match, show up
 * in the physics objects and components once StartMatch runs. Settings are made in the menu with
 * Game.Give and Game.Choose. The match is then started, and the balls, Physics2D and the scene
 * singletons are read back. The last test also forces new rounds, by setting the controller state
 * and calling StartRound, so it can watch the random groups reroll.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModifierTests
{
    [Fact]
    public void BallModifiersChangeOnlyTheBallOfThePlayerTheyAreGivenTo()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            string[][] given = { new[] { "Size", "Big" }, new[] { "Shape", "Square" }, new[] { "Bounce", "Bouncy" }, new[] { "Spin", "Grippy" }, new[] { "Mass", "Heavy" },
                new[] { "Power", "Strong" }, new[] { "Controls", "RightStick" }, new[] { "Trail", "Trail" }, new[] { "Aim", "Hidden" }, new[] { "Edges", "Respawn" },
                new[] { "Retees", "Three" }, new[] { "AutoShoot", "Three" }, new[] { "ShootWhen", "Bounce" }, new[] { "SunkWhen", "Entered" }, new[] { "SunkAction", "Vanish" } };
            // Give takes player index 0 for pad 1, so Ball(1) gets all fifteen settings. Ball(2),
            // joined by StartMatch(2), keeps every default.
            foreach (string[] g in given) Game.Give(g[0], g[1], 0);
            game.StartMatch(2);
            BallControl mine = game.Ball(1), other = game.Ball(2);
            // Each pair compares a given setting with the default that the other ball keeps. Size
            // is 1.6 against 1, the collider is a box against a circle, bounciness 0.9 against
            // 0.4, angular drag 3 against 0.05 and mass 3 against 1. Power is 22 against 15, the
            // controls are right stick against left stick, and retees are 3 against 99.
            Assert.Equal(1.6f, mine.transform.localScale.x, 3); Assert.Equal(1f, other.transform.localScale.x, 3);
            Assert.IsType<BoxCollider2D>(mine.collider2D); Assert.IsType<CircleCollider2D>(other.collider2D);
            Assert.Equal(0.9f, mine.collider2D.sharedMaterial.bounciness); Assert.Equal(0.4f, other.collider2D.sharedMaterial.bounciness);
            Assert.Equal(3f, mine.rigidbody.angularDrag); Assert.Equal(0.05f, other.rigidbody.angularDrag);
            Assert.Equal(3f, mine.rigidbody.mass); Assert.Equal(1f, other.rigidbody.mass);
            Assert.Equal(22f, mine.powerScale); Assert.Equal(15f, other.powerScale);
            Assert.Equal(BallControl.ControlStyle.AimRS_PowerRS, mine.controlStyle); Assert.Equal(BallControl.ControlStyle.AimLS_PowerLS, other.controlStyle);
            Assert.Equal(10f, mine.GetComponent<TrailRenderer>().time);
            Assert.True(mine.GetComponent<RespawnIfOffscreen>().enabled); Assert.False(other.GetComponent<RespawnIfOffscreen>().enabled);
            Assert.Equal(3, mine.reteeCount); Assert.Equal(99, other.reteeCount);
            Assert.IsType<ShootConditionAfterBounce>(mine.shootCondition); Assert.IsType<ShootConditionSleeping>(other.shootCondition);
            Assert.IsType<SunkConditionEnteredHole>(mine.sunkCondition); Assert.IsType<VanishWhenSunk>(mine.sunkAction);
            Assert.IsType<DisableWhenSunk>(other.sunkAction);

            // Both sticks are tilted the same way. With the Hidden aim, player 1 has no aim line,
            // while player 2 draws one.
            game.Run("stick 1 -0.5 -0.5", "stick 2 -0.5 -0.5", "wait 0.1");
            Assert.False(mine.GetComponent<LineRenderer>().enabled);
            Assert.True(other.GetComponent<LineRenderer>().positionCount > 0);
            // After 3.2 more seconds of tilt, only player 1, who was given AutoShoot, has taken a
            // shot.
            game.Run("wait 3.2");
            Assert.Equal(1, mine.numShots); Assert.Equal(0, other.numShots);
            // The sticks are centred so no further aiming or shooting happens.
            game.Run("stick 1 0 0", "stick 2 0 0");

            Rect screen = Utils.ScreenRectInWorldCoords();
            // The ball is put one unit past the right screen edge. The Respawn edge setting must
            // return it to its tee within 0.05 seconds, with x matching to one decimal place.
            mine.transform.position = new Vector3(screen.xMax + 1, 0, 0);
            game.Run("wait 0.05");
            Assert.Equal(mine.GetTeeLocation().x, mine.transform.position.x, 1);
            // With SunkWhen Entered and SunkAction Vanish, the sunk ball's object is switched off;
            // ball 2 keeps the default action that disables it.
            game.Sink(1);
            Assert.False(mine.gameObject.activeSelf);
        }
    }

    [Fact]
    public void PlayOnKeepsASunkBallShootingAndPassThroughLetsBallsOverlap()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // Both settings go to all four players. Pass must make the ball layer ignore
            // collisions with itself, and PlayOn must leave the ball able to shoot after it is
            // sunk.
            Game.Give("SunkAction", "PlayOn");
            Game.Give("Collisions", "Pass");
            game.StartMatch(2);
            Assert.True(Physics2D.GetIgnoreLayerCollision(Scene.BALL_LAYER, Scene.BALL_LAYER));
            game.Sink(1);
            Assert.True(game.Ball(1).shootingAllowed);
        }
    }

    [Fact]
    public void WorldModifiersChangeTheRound()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // One setting from each of ten world groups is chosen before the match. The checks
            // below test one effect per group, in the same order as the list.
            string[][] chosen = { new[] { "Wind", "Breeze" }, new[] { "Season", "Winter" }, new[] { "Fog", "On" }, new[] { "Hazard", "Rising" }, new[] { "Shape", "Valley" },
                new[] { "Height", "Low" }, new[] { "HoleLocation", "Middle" }, new[] { "HoleType", "Wide" }, new[] { "Tees", "Spread" }, new[] { "MatchRules", "Both" } };
            foreach (string[] c in chosen) Game.Choose(c[0], c[1]);
            game.StartMatch(2);
            // Breeze shows as horizontal gravity of magnitude 1 in either direction, with eight
            // wind particles active.
            Assert.Equal(1f, Mathf.Abs(Physics2D.gravity.x));
            Assert.True(WeatherParticles.instance.windActive);
            Assert.Equal(8, WeatherParticles.instance.windParticles.Count(p => p != null && p.activeSelf));
            Assert.Equal("Winter", ColorManager.instance.currentSeason.Name);
            Assert.Equal(ColorManager.instance.Winter.groundTint, Terraformer.instance.GetComponent<MeshRenderer>().material.color);
            Assert.True(FogOfWarCamera.instance.c.enabled);
            Assert.Equal(3f, game.Ball(1).transform.Find("FogOfWarMask").localScale.x);
            LavaMovement lava = game.Controller.lavas[0];
            Assert.True(lava.enabled && lava.collider.enabled);
            Assert.Equal(ColorManager.instance.lavaColour, lava.GetComponent<SpriteRenderer>().color);
            // Rising lava must be higher after one second than at the start.
            float start = lava.transform.position.y;
            game.Run("wait 1");
            Assert.True(lava.transform.position.y > start);
            Assert.Same(WorldModifiersList.instance.GetComponent<TerrainShape>().shapes[2], TerrainShape.basicShape);
            Assert.Equal(0.15f, TerrainHeightRange.maxHeight);
            Rect screen = Utils.ScreenRectInWorldCoords();
            Bounds hole = HoleController.instance.holes[0].bounds;
            // Middle must put the hole's left edge between 55% and 70% of the screen width, with 2
            // units of slack either side. For a screen from x -10 to 10 that is 1 to 4, so the
            // accepted range is -1 to 6.
            Assert.InRange(hole.min.x, Mathf.Lerp(screen.xMin, screen.xMax, 0.55f) - 2, Mathf.Lerp(screen.xMin, screen.xMax, 0.7f) + 2);
            Assert.Equal(2.5f, hole.size.x, 2);
            // Spread tees put player 2's tee more than 2.5 units to the right of player 1's.
            Assert.True(game.Ball(2).GetTeeLocation().x - game.Ball(1).GetTeeLocation().x > 2.5f);
            // Both turns on the two further match-end rules together.
            Assert.True(MatchEndFurtherConditions.breakTies && MatchEndFurtherConditions.leaderMustWin);
        }
    }

    [Fact]
    public void RandomGroupsRerollPerMatchPerRoundOrPerPlayerReplacingTheLastRollAndNeverPickExcludedOrLockedSettings()
    {
        using (var game = new Game(seed: 5))
        {
            game.ToMenu();
            // Random modes are set on the groups directly: Power rolls once per match, Size for
            // each player in each round, and Gravity each round.
            BallModifiersList.instance["Power"].random = ModifierSettingsGroup.RandomMode.RandomPerMatch;
            BallModifiersList.instance["Size"].random = ModifierSettingsGroup.RandomMode.RandomPerPlayerPerRound;
            WorldModifiersList.instance["Gravity"].random = ModifierSettingsGroup.RandomMode.RandomPerRound;
            game.StartMatch(2, 3, 4);
            var powers = new System.Collections.Generic.List<float>();
            var gravities = new System.Collections.Generic.List<float>();
            bool playersDiffered = false;
            for (int round = 0; round < 6; round++)
            {
                powers.Add(game.Ball(1).powerScale);
                gravities.Add(Physics2D.gravity.y);
                // After each roll exactly one gravity setting is on, and Physics2D gravity y
                // equals its value. A new roll therefore replaces the last one instead of adding
                // to it.
                ModifierSettings rolled = Assert.Single(WorldModifiersList.instance["Gravity"].settings, s => s.on);
                Assert.Equal(rolled.setFloatValue, Physics2D.gravity.y);
                // Per-match Power gives every ball the same power, and it must stay the same
                // across all six rounds.
                Assert.All(game.Controller.balls, b => Assert.Equal(game.Ball(1).powerScale, b.powerScale));
                // These power, gravity and size values must never turn up in any roll.
                Assert.DoesNotContain(-15f, powers);
                Assert.DoesNotContain(-16f, gravities);
                Assert.All(game.Controller.balls, b => Assert.NotEqual(2.2f, b.transform.localScale.x, 3));
                playersDiffered |= game.Controller.balls.Select(b => b.transform.localScale.x).Distinct().Count() > 1;
                // The state is forced to RoundScores before StartRound is called. Each pass of the
                // loop then starts a new round, and a new roll, without any ball being sunk.
                game.Controller.state = GameController.State.RoundScores;
                game.Controller.StartRound();
                game.Run("wait 0.1");
            }
            // After six rounds there must be one power value, more than one gravity value, and at
            // least one round in which the balls differed in size.
            Assert.Single(powers.Distinct());
            Assert.True(gravities.Distinct().Count() > 1);
            Assert.True(playersDiffered);
        }
    }
}
