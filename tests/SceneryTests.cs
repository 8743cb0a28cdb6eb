/*
 * Runs the game to the menu and into a round, then checks the scenery and sound. It checks the
 * counts, colours and sorting orders of tagged objects, how clicked bricks, junk and water ripples
 * behave over time, and which sounds the printed log shows for menu, shot and sinking events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests
{
    [Fact]
    public void TheSceneryIsLaidOutInTheSeasonsColoursAndMovesAsItsScriptsSay()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            GameObject[] mountains = GameObject.FindGameObjectsWithTag("Mountain");
            Assert.Equal(14, mountains.Length);
            Assert.Equal(6, GameObject.FindGameObjectsWithTag("Backdrop").Length);
            // The first mountain's Layer sprite takes the Summer palette's second colour.
            Assert.Equal(ColorManager.instance.Summer.color2, mountains[0].transform.Find("Layer").GetComponent<SpriteRenderer>().color);
            Assert.True(GameObject.FindGameObjectsWithTag("Backdrop")[0].transform.Find("Base").childCount >= 6);
            Color light = GameObject.FindGameObjectsWithTag("Party-P")[0].GetComponent<SpriteRenderer>().color;
            // The party light's colour must change within 0.15 seconds.
            game.Run("wait 0.15");
            Assert.NotEqual(light, GameObject.FindGameObjectsWithTag("Party-P")[0].GetComponent<SpriteRenderer>().color);
            Assert.Equal(5, GameObject.Find("GraphicalAwesome").GetComponent<SpriteRenderer>().sortingOrder);

            // A click spawns a Brick that falls below y 0 near x 0 and is gone 1.5 seconds after
            // the click.
            game.Run("click 640 360", "wait 0.3");
            GameObject brick = GameObject.Find("Brick");
            Assert.True(brick.transform.position.y < 0 && Mathf.Abs(brick.transform.position.x) < 0.1f);
            game.Run("wait 1.2");
            Assert.Null(GameObject.Find("Brick"));

            game.Run("wait 10");
            GameObject junk = GameObject.Find("Junk");
            Assert.NotNull(junk.GetComponent<Rigidbody2D>());
            game.Run("wait 8");
            // Eight seconds after a Junk with a body appears, between one and seven untagged
            // objects named Junk exist.
            Assert.InRange(GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Junk"), 1, 7);

            Water water = Object.FindObjectsOfType<Water>()[0];
            game.Run("click 640 360");
            GameObject drop = GameObject.Find("Brick");
            // The brick drops at speed 5 onto the water, 5 units right of the water's position.
            // Some height must stir within 0.2 seconds, and every height must settle under 0.05
            // within 8 more.
            drop.transform.position = water.transform.position + new Vector3(5, 1, 0);
            drop.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
            game.Run("wait 0.2");
            Assert.Contains(water.heights, h => Mathf.Abs(h) > 0.01f);
            game.Run("wait 8");
            Assert.True(water.heights.All(h => Mathf.Abs(h) < 0.05f));

            game.Controller.StartGame();
            game.Run("wait 0.1");
            Assert.True(BackgroundCamera.instance.c.renders > 0);
            BallControl ball = game.Ball(1);
            Assert.Equal(Scene.PlayerColours[0], ball.GetComponent<SpriteRenderer>().material.color);
            // Turning the ball 90 degrees must leave the fog mask unrotated and keep the stick
            // hint at the ball's x.
            ball.transform.rotation = Quaternion.Euler(0, 0, 90);
            game.Run("wait 0.05");
            Assert.Equal(0f, ball.transform.Find("FogOfWarMask").eulerAngles.z, 2);
            Assert.Equal(ball.transform.position.x, ball.tutorialLeftStick.transform.position.x, 2);
            Assert.Equal(101, HoleController.instance.holes[0].flag.GetComponent<SpriteRenderer>().sortingOrder);
        }
    }

    [Fact]
    public void SoundsPlayOnTheirEvents()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            Assert.Contains("Sound: menu music", game.Printed);
            // Pad 2 presses x twice and pad 1 presses down; the join, leave and cursor sounds are
            // expected from these presses.
            game.Run("press 2 x", "press 2 x", "press 1 down");
            game.StartMatch();
            string[] menu = { "Sound: join", "Sound: leave", "Sound: cursor", "Sound: start beep", "Sound: start beep GO", "Sound: crowd", "Sound: drums" };
            Assert.All(menu, s => Assert.Contains(s, game.Printed));

            game.Run("stick 1 -0.2 -0.3", "wait 0.05", "press 1 x", "stick 1 0 0", "wait 1");
            Assert.Contains("Sound: hit", game.Printed);
            Assert.Contains("Sound: ball collision", game.Printed);
            BallControl ball = game.Ball(1);
            BallAudio audio = ball.audioScript;
            float far = audio.crowdAudioSource.volume;
            Hole hole = HoleController.instance.holes[0];
            // Placing the ball 2 units left of the hole's centre and above its top must raise the
            // crowd volume.
            ball.transform.position = new Vector3(hole.bounds.center.x - 2, hole.bounds.max.y + 2, 0);
            game.Run("wait 0.3");
            Assert.True(audio.crowdAudioSource.volume > far);

            game.Sink(1);
            game.Run("wait 2");
            string[] sunk = { "Sound: cymbal", "Sound: fireworks", "Sound: notification" };
            Assert.All(sunk, s => Assert.Contains(s, game.Printed));
            float cheering = audio.crowdAudioSource.volume;
            game.Run("wait 6");
            // Six seconds after sinking, the cheer must fade below its level just after the sink.
            Assert.True(audio.crowdAudioSource.volume < cheering);
            // Moved 12 units left of the hole, the ball is expected to draw the ooh sound.
            ball.transform.position = new Vector3(hole.bounds.center.x - 12, hole.bounds.max.y + 2, 0);
            game.Run("wait 0.3");
            Assert.Contains("Sound: ooh", game.Printed);
        }
    }
}
