/*
 * Drives the menus with pad and key commands and checks what they leave behind: the title-safe
 * inset and how it is kept, pads joining and leaving, game modes, the custom-game screen, the R3
 * randomiser and the debug panel. Presses reach the game through Host.Run. Host.SelectedLabel and
 * the printed lines show where the menu focus is. The two helpers read settings straight from the
 * modifier lists, which the menus write and StartMatch then applies to the balls and the world.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looks one setting up by group and setting name, in the ball list here and in the world list
    /// below.
    /// </summary>
    static ModifierSettings Ball(string group, string setting) { return BallModifiersList.instance[group][setting]; }
    static ModifierSettings World(string group, string setting) { return WorldModifiersList.instance[group][setting]; }

    [Fact]
    public void SplashEndsByItselfAndTheTitleSafeInsetIsKeptAcrossRuns()
    {
        // Held outside the using block so the second Host.Start can be pointed at the folder the
        // first run saved into.
        string data;
        using (var game = new Game())
        {
            data = game.data;
            // No press is sent, so six seconds must be enough for the splash to end by itself and
            // the title-safe screen to open.
            game.Run("wait 6");
            Assert.Equal(GameController.State.TitleSafe, game.Controller.state);
            // The four presses adjust the inset; the expected result is a camera rect starting at
            // x 0.01.
            game.Run("press 1 up", "press 1 left", "press 1 down", "press 1 up");
            Assert.Equal(0.01f, TitleSafeUI.instance.camera.rect.x, 4);
            game.Run("press 1 x");
            Assert.Equal(GameController.State.Menu, game.Controller.state);
            // The menu is expected to show the O button sprite as the submit hint and to have no
            // PlayStationOnly object; the ball's shoot hint below uses the same sprite.
            Assert.Equal("O button", GameObject.Find("SubmitHint").GetComponent<Image>().sprite.name);
            Assert.Null(GameObject.Find("PlayStationOnly"));
            game.StartMatch();
            Assert.Equal("O button", game.Ball(1).tutorialShootButton.GetComponent<SpriteRenderer>().sprite.name);

            // The game is started again on the same GAME_DATA_DIR, so the inset read next has to
            // come from what the first run stored there.
            System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
            Host.Start();
            // A 0.01 inset on each side gives x 0.01 and width 0.98, since 0.01 + 0.98 + 0.01 = 1.
            Assert.Equal(0.01f, TitleSafeUI.instance.camera.rect.x, 4);
            Assert.Equal(0.98f, TitleSafeUI.instance.camera.rect.width, 4);
        }
    }

    [Fact]
    public void PadsTwoToFourJoinAndLeaveAndTheMatchPlaysWithThem()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // Pads 3 and 4 join with X. The second X on pad 4 makes it leave again and plays the
            // leave sound, so only pads 1 and 3 stay enabled.
            game.Run("press 3 x", "press 4 x", "press 4 x");
            Assert.Equal(new[] { true, false, true, false }, game.Controller.playersEnabled);
            Assert.Contains("Sound: leave", game.Printed);
            Assert.Contains("Press options to start", game.Printed);
            game.StartMatch();
            // Only the balls of enabled players are active once the match starts.
            Assert.Equal(new[] { true, false, true, false }, game.Controller.balls.Select(b => b.gameObject.activeSelf).ToArray());
        }
    }

    [Fact]
    public void AGameModeIsPickedWithXAndAppliedToTheNextMatchButNotWhenLocked()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // X opens the game-mode panel and three rights reach the fourth mode, which is locked.
            // X there leaves the current mode at Classic.
            game.Run("press 1 x", "press 1 right", "press 1 right", "press 1 right", "press 1 x");
            Assert.Equal("Classic", GameModes.instance.currentMode.description);
            Assert.True(GameModes.instance.modes[3].toggle.transform.Find("Locked").gameObject.activeSelf);
            // One left reaches Handicap, which gives the Big size to player 1 alone.
            game.Run("press 1 left", "press 1 x");
            Assert.Equal("Handicap", GameModes.instance.currentMode.description);
            Assert.Equal(new[] { true, false, false, false }, Ball("Size", "Big").enabledForPlayer);
            // Circle closes the panel and focus goes back to the Quick Play entry.
            game.Run("press 1 circle");
            Assert.False(GameObject.Find("GameModesPanel"));
            Assert.Equal("Quick Play", Host.SelectedLabel());
            game.StartMatch(2);
            // Handicap carries into the match: ball 1 is scaled 1.6, while ball 2 keeps scale 1
            // and gets a power scale of 22.
            Assert.Equal(1.6f, game.Ball(1).transform.localScale.x, 3);
            Assert.Equal(1f, game.Ball(2).transform.localScale.x, 3);
            Assert.Equal(22f, game.Ball(2).powerScale);
        }
    }

    [Fact]
    public void TheCustomGameScreenGivesSettingsToAllOrOnePlayerAndWorldSettingsAsRadioButtons()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // Down then X opens the custom-game screen with focus on Small, the first setting of
            // the first group.
            game.Run("press 1 down", "press 1 x");
            Assert.Equal("Small", Host.SelectedLabel());
            // Two rights reach Big, and X gives it to all four players; the group heading shows
            // Big.
            game.Run("press 1 right", "press 1 right", "press 1 x");
            Assert.Equal(new[] { true, true, true, true }, Ball("Size", "Big").enabledForPlayer);
            Assert.Contains("[GroupHeading/Value] Big", game.Printed);
            // On Normal, triangle pressed while L2 is held gives the setting to one player only,
            // the third. That player alone loses Big.
            game.Run("press 1 left", "hold 1 l2", "press 1 triangle", "release 1 l2");
            Assert.Equal(new[] { true, true, false, true }, Ball("Size", "Big").enabledForPlayer);
            Assert.Equal(new[] { false, false, true, false }, Ball("Size", "Normal").enabledForPlayer);
            // Two rights from Normal reach Huge, and X there is expected to leave it with no
            // player.
            game.Run("press 1 right", "press 1 right", "press 1 x");
            Assert.DoesNotContain(true, Ball("Size", "Huge").enabledForPlayer);

            // R1 twice moves two groups on, to the world settings with focus on Normal gravity.
            // The scroll view has moved down from its top, where a normalized position of 1 is the
            // top, and Course is printed as the current heading.
            game.Run("press 1 r1", "press 1 r1");
            Assert.Equal("Normal", Host.SelectedLabel());
            Assert.True(NewModifiersUI.instance.scrollRect.verticalNormalizedPosition < 1);
            Assert.Contains("> Course", game.Printed);
            // World groups act as radio buttons, so choosing Moon turns Normal off.
            game.Run("press 1 right", "press 1 x");
            Assert.True(World("Gravity", "Moon").on);
            Assert.False(World("Gravity", "Normal").on);
            Assert.Contains("[GroupHeading/Value] Moon", game.Printed);

            // Two lefts from Moon reach the group's random control. After two X presses the group
            // is in RandomPerMatch mode.
            game.Run("press 1 left", "press 1 left", "press 1 x", "press 1 x");
            Assert.Equal(ModifierSettingsGroup.RandomMode.RandomPerMatch, WorldModifiersList.instance["Gravity"].random);
            Assert.Contains("[Tooltip/TooltipText] Random Per Round", game.Printed);
            // After one more pick, L1 twice moves back two groups, which puts focus on Small
            // again.
            game.Run("press 1 right", "press 1 right", "press 1 x", "press 1 l1", "press 1 l1");
            Assert.Equal("Small", Host.SelectedLabel());

            // Pad 3 joins so the per-player settings can be seen. Player 1 keeps Big at 1.6,
            // player 3 keeps Normal at 1, and the match starts with gravity y at -4.
            game.StartMatch(3);
            Assert.Equal(1.6f, game.Ball(1).transform.localScale.x, 3);
            Assert.Equal(1f, game.Ball(3).transform.localScale.x, 3);
            Assert.Equal(-4f, Physics2D.gravity.y, 3);
        }
    }

    [Fact]
    public void R3RandomisesEveryGroupToAnAllowedSetting()
    {
        // The seed goes to the game through GAME_SEED before it starts.
        using (var game = new Game(seed: 7))
        {
            game.ToMenu();
            for (int i = 0; i < 15; i++)
            {
                game.Run("press 1 r3");
                foreach (ModifierSettingsGroup g in WorldModifiersList.instance.worldModifiers)
                {
                    // Each world group must end with exactly one setting on, and that setting may
                    // be neither excluded from random nor locked. Ball groups are checked only for
                    // the second rule, because one ball setting can be on for several players.
                    Assert.Single(g.settings, s => s.on);
                    Assert.DoesNotContain(g.settings, s => s.on && (s.excludeFromRandom || s.Locked));
                }
                foreach (ModifierSettingsGroup g in BallModifiersList.instance.ballModifiers)
                    Assert.DoesNotContain(g.settings, s => s.enabledForPlayer.Any(p => p) && (s.excludeFromRandom || s.Locked));
            }
        }
    }

    [Fact]
    public void TheDebugPanelReloadsTheGameAndSetsModesWorldSettingsAndEachPlayersBallSettings()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // gui presses a debug-panel control by its label. Reload rebuilds the game, which must
            // leave a single hole.
            game.Run("gui Reload");
            Assert.Single(HoleController.instance.holes);
            game.Run("gui Chaos");
            Assert.Equal("Chaos", GameModes.instance.currentMode.description);
            game.Run("gui Moon");
            Assert.True(World("Gravity", "Moon").on);
            // Big given from the panel shows through on, and Normal in the same group goes off.
            game.Run("gui Big");
            Assert.True(Ball("Size", "Big").on);
            Assert.False(Ball("Size", "Normal").on);
            // An unknown label does not throw; the host prints an error naming the control and the
            // occurrence #1.
            game.Run("gui Nowhere");
            Assert.Contains("Error: no control 'Nowhere' #1 on screen", game.Printed);
            // With pad 2 joined, gui #2 is expected to give player 2 a size of its own. Ball 2
            // starts the match at scale 0.6 while ball 1 keeps 1.
            game.Run("press 2 x", "gui #2", "wait 0.1");
            game.StartMatch();
            Assert.Equal(0.6f, game.Ball(2).transform.localScale.x, 3);
            Assert.Equal(1f, game.Ball(1).transform.localScale.x, 3);
        }
    }
}
