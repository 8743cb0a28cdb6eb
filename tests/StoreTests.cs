/*
 * Checks how the store and saved data gate content. With no receipt the purchase fails and modes
 * and modifiers stay locked, and a receipt added before the menu unlocks them. A cache key in the
 * data folder marks a returning player, and presets are written, loaded, applied and deleted as
 * files under the Presets folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>The test's own call: the store now holds the full version's receipt.</summary>
    static void Buy() { OuyaSDK.addReceipt(new OuyaSDK.Receipt { identifier = OuyaIAP.IAP_IDENTIFIER, purchaseDate = DateTime.Today, localPrice = 1 }); }

    /// <summary>
    /// Returns null when no mode has that description, which the deletion check relies on.
    /// </summary>
    static GameModes.Settings ModeNamed(string name) { return GameModes.instance.modes.FirstOrDefault(m => m.description == name); }

    [Fact]
    public void TheStoreAnswersUnpaidSoEverythingStaysLockedUntilATestAddsTheReceipt()
    {
        using (var game = new Game())
        {
            game.ToMenu();
            // Triangle starts a purchase that the store refuses, as the logged failure line shows.
            game.Run("press 1 triangle", "wait 0.2");
            Assert.Contains("Log: failed to purchase (2001)store not available", game.Printed);
            Assert.False(OuyaIAP.instance.IsFullVersion());
            Assert.True(ModeNamed("Lava Party").mode.Locked);
            Assert.True(GameModesUI.instance.newPreset.transform.Find("Locked").gameObject.activeSelf);
            Assert.True(WorldModifiersList.instance["Gravity"]["Heavy"].Locked);
            Assert.Contains("Demo version", game.Printed);
        }
        using (var game = new Game())
        {
            // The receipt goes in before the menu is reached, and everything checked as locked
            // above is then open.
            Buy();
            game.ToMenu();
            Assert.True(OuyaIAP.instance.IsFullVersion());
            Assert.False(ModeNamed("Lava Party").mode.Locked);
            Assert.False(GameModesUI.instance.newPreset.transform.Find("Locked").gameObject.activeSelf);
            Assert.False(WorldModifiersList.instance["Gravity"]["Heavy"].toggle.transform.Find("Locked").gameObject.activeSelf);
            Assert.Contains("[FullVersion/FullText] Full version", game.Printed);
        }
    }

    [Fact]
    public void AFolderWithAnEarlierVersionsCacheKeyIsAReturningPlayerAndANewFolderIsNot()
    {
        using (var game = new Game(start: false))
        {
            // The Game is built without starting, so the cache file exists before Host.Start runs.
            // The stored False keeps this a returning player without the full version.
            File.WriteAllText(Path.Combine(game.data, "gamedata.txt"), "PartyGolfFullVersion_local-user=False\n");
            Host.Start();
            game.ToMenu();
            Assert.True(OuyaIAP.instance.HasPlayedVersion1Before());
            Assert.False(OuyaIAP.instance.IsFullVersion());
        }
        using (var game = new Game())
        {
            game.ToMenu();
            Assert.False(OuyaIAP.instance.HasPlayedVersion1Before());
        }
    }

    [Fact]
    public void NewSavesTheChoicesAsAPresetUnderTheTypedNameAndSelectsIt()
    {
        using (var game = new Game())
        {
            Buy();
            game.ToMenu();
            game.Run("press 1 down", "press 1 x", "press 1 right", "press 1 right", "press 1 x", "press 1 circle", "press 1 up", "press 1 x");
            game.Run("press 1 right", "press 1 right", "press 1 right", "press 1 right");
            Assert.Equal("New...", Host.SelectedLabel());
            // An empty name must write no file. Directory.GetFiles also needs the Presets folder
            // to exist, because it throws otherwise.
            game.Run("press 1 x", "type ");
            Assert.Empty(Directory.GetFiles(Path.Combine(game.data, "Presets")));
            game.Run("press 1 x");
            Assert.Contains("Keyboard: type a name", game.Printed);
            // Typing the name saves Big Balls.preset holding the Size choice and selects it as a
            // custom mode.
            game.Run("type Big Balls", "wait 0.1");
            string file = Path.Combine(game.data, "Presets", "Big Balls.preset");
            Assert.True(File.Exists(file));
            Assert.Contains("<categoryID>Size</categoryID>", File.ReadAllText(file));
            Assert.Equal("Big Balls", GameModes.instance.currentMode.description);
            Assert.True(GameModes.instance.currentMode.mode.isCustom);
        }
    }

    [Fact]
    public void SavedPresetsLoadAsCustomModesThatApplyTheirChoicesAndCircleDeletesThem()
    {
        using (var game = new Game())
        {
            Buy();
            game.ToMenu();
            BallModifiersList.instance["Size"]["Big"].Apply(true, -1, true);
            SavedGameModes.instance.Save("Mine", new GameMode { modifierValues = new[] { new GameMode.ModifierSetUp { ballModifier = true, categoryID = "Size", subCategoryID = "Big" } } });

            // Pointing GAME_DATA_DIR at the same folder and starting the host again lets the
            // second start see the saved preset; the receipt is added again before the menu.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", game.data);
            Host.Start();
            Buy();
            game.ToMenu();
            Assert.True(ModeNamed("Mine").mode.isCustom);
            game.Run("press 1 x", "press 1 right", "press 1 right", "press 1 right", "press 1 right", "press 1 x");
            Assert.Equal("Mine", GameModes.instance.currentMode.description);
            // Selecting Mine applies the Big size to all four players.
            Assert.Equal(new[] { true, true, true, true }, BallModifiersList.instance["Size"]["Big"].enabledForPlayer);
            game.Run("press 1 circle", "wait 0.1");
            Assert.Null(ModeNamed("Mine"));
            Assert.False(File.Exists(Path.Combine(game.data, "Presets", "Mine.preset")));
            // Six spare presets overflow the list: four rows show, and the scroll sits at the top,
            // which is 1 on Unity's normalized scale.
            for (int i = 1; i <= 6; i++) SavedGameModes.instance.Save("Spare " + i, new GameMode { modifierValues = new GameMode.ModifierSetUp[0] });
            game.Run("press 1 x", "wait 0.1");
            Assert.Equal(4, GameModesUI.instance.rows);
            Assert.Equal(1f, GameModesUI.instance.scrollRect.verticalNormalizedPosition);
        }
    }
}
