/*
 * Saves the current modifier setup as a named preset. OpenSavePanel snapshots every ball and world
 * modifier group into a new GameMode and opens the on-screen keyboard. Update polls that keyboard
 * in the menu state, and once it is done and not cancelled, CloseSavePanel hands the mode and the
 * typed name to SavedGameModes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SavePreset : MonoBehaviour {
    public Controller controller;

    public Canvas nameCanvas;
    public InputField text;

    public static SavePreset instance;

    private Selectable previousSelectable;

    void Awake() {instance=this;}

    private GameMode mode;

    private TouchScreenKeyboard keyboard;

    private string txt;

    /// <summary>
    /// Set when the panel opens so that the next Update skips polling the keyboard it just created;
    /// it is cleared on every Update.
    /// </summary>
    private bool justOpened;

    public void Update()
    {
        if (GameController.instance.state == GameController.State.Menu && !justOpened && keyboard != null) {
            // txt is read only on frames before the keyboard reports done, so the saved name is
            // the text as last read while the keyboard was still open.
            if (keyboard.done && !keyboard.wasCanceled) CloseSavePanel();
            else txt = keyboard.text;
        }
        justOpened = false;
    }


    public void OpenSavePanel()
    {
        mode = new GameMode();

        List<GameMode.ModifierSetUp> mods = new List<GameMode.ModifierSetUp>();
        
        for (int i = 0; i < BallModifiersList.instance.ballModifiers.Length; i++)
        {
            ModifierSettingsGroup group = BallModifiersList.instance.ballModifiers[i];
            SaveSettingsForGroup(mods, group, true);
        }

        for (int i = 0; i < WorldModifiersList.instance.worldModifiers.Length; i++)
        {
            ModifierSettingsGroup group = WorldModifiersList.instance.worldModifiers[i];
            SaveSettingsForGroup(mods, group, false);
        }

        mode.modifierValues = mods.ToArray();
        
        previousSelectable = NewModifiersUI.instance.currentSelectable;
        justOpened = true;
        // The snapshot is already fixed when the keyboard opens, so changes made while typing are
        // not part of the preset.
        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    private void SaveSettingsForGroup(List<GameMode.ModifierSetUp> list, ModifierSettingsGroup modifierGroup, bool ballModifier)
    {
        // A group set to a random mode other than its default is saved as one entry holding that
        // mode, and none of its settings are saved.
        if (modifierGroup.IsRandom && !modifierGroup.randomIsDefault)
        {
            GameMode.ModifierSetUp setting = new GameMode.ModifierSetUp();
            setting.ballModifier = ballModifier;
            setting.categoryID = modifierGroup.id;
            setting.description = string.Format("{0} - Random", modifierGroup.name);
            setting.randomMode = modifierGroup.random;
            list.Add(setting);
            Debug.LogFormat("Saved settings {0}", setting.description);
        }
        else for (int j = 0; j < modifierGroup.settings.Length; j++)
        {
            ModifierSettings modifier = modifierGroup.settings[j];
            
            if (ballModifier)
            {
                // A group's default setting is never saved, for ball or for world groups.
                if (modifier == modifier.modifierGroup.defaultSettings)
                    continue;

                if (modifier.enabledForPlayer == null || modifier.enabledForPlayer.Length == 0)
                    continue;

                // Counts players with this setting on. For example, {false, true, false, true}
                // gives 2 and writes an entry with that per-player array; all false gives 0 and
                // writes nothing.
                int saveableCount = 0;
                for (int p = 0; p < modifier.enabledForPlayer.Length; p++) if (modifier.enabledForPlayer[p]) saveableCount++;
                if (saveableCount > 0)
                {
                    GameMode.ModifierSetUp setting = new GameMode.ModifierSetUp();
                    setting.ballModifier = ballModifier;
                    setting.categoryID = modifierGroup.id;
                    setting.subCategoryID = modifier.id;
                    setting.description = string.Format("{0} - {1}", modifier.modifierGroup.name, modifier.description);
                    setting.usePerPlayerSetting = true;
                    setting.perPlayerSetting = new bool[4];
                    // Copies exactly four players, so enabledForPlayer needs at least four
                    // entries.
                    for (int i = 0; i < 4; i++) setting.perPlayerSetting[i] = modifier.enabledForPlayer[i];
                    list.Add(setting);
                    Debug.LogFormat("Saved settings {0}", setting.description);
                }
            }
            else
            {
                // World settings are global: an entry is written only when the setting is on and
                // is not the default, and it carries no player data.
                if (modifier.on && modifier != modifier.modifierGroup.defaultSettings)
                {
                    GameMode.ModifierSetUp setting = new GameMode.ModifierSetUp();
                    setting.ballModifier = false;
                    setting.categoryID = modifierGroup.id;
                    setting.subCategoryID = modifier.id;
                    setting.description = string.Format("{0} - {1}", modifier.modifierGroup.name, modifier.description);
                    list.Add(setting);
                    Debug.LogFormat("Saved settings {0}", setting.description);
                }
            }
        }
    }

    private void CloseSavePanel()
    {
        SavedGameModes.instance.Save(txt, mode);
        // Clearing keyboard stops Update from polling, and mode is dropped once SavedGameModes has
        // it.
        keyboard = null;
        mode = null;
    }
}
