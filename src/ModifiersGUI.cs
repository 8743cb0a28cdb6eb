/*
 * Draws an immediate-mode debug panel with a reload button and a toggle for the menu. When the
 * menu is open it shows one toggle per game mode and all ball and world modifier settings. Ball
 * modifier toggles are exclusive within their group. Non-custom ball settings also show a toggle
 * for each current player, and custom settings show a slider between their limits. World modifiers
 * allow several settings on per group.
 */
using UnityEngine;

public class ModifiersGUI : MonoBehaviour
{
    /// <summary>
    /// The menu starts open, and the Test Modifiers Menu button flips it.
    /// </summary>
    private bool menuOpen = true;

    void OnGUI()
    {
        if (GUILayout.Button("Reload"))
        {
            GameController.instance.Reset();
        }

        if (GUILayout.Button("Test Modifiers Menu"))
        {
            menuOpen = !menuOpen;
        }

        if (menuOpen)
        {
            //game modes
            GUILayout.Label("Game Modes");
            for (int i = 0; i < GameModes.instance.modes.Count; i++)
            {
                GameModes.Settings mm = GameModes.instance.modes[i];
                // Clicking a mode's toggle makes it current, and unticking the current mode
                // changes nothing. The mode's settings are not applied here, unlike in
                // GameModes.Settings.Apply.
                if (GUILayout.Toggle(GameModes.instance.currentMode == mm, mm.description))
                {
                    GameModes.instance.currentMode = mm;
                }
            }

            GUILayout.Label("Ball Modifiers");

            for (int i = 0; i < BallModifiersList.instance.ballModifiers.Length; i++)
            {
                ModifierSettingsGroup msg = BallModifiersList.instance.ballModifiers[i];
                GUILayout.Label(string.Format("-- {0} --", msg.name));

                bool selectedAnyInGroup = false;
                for (int j = 0; j < msg.settings.Length; j++)
                {
                    ModifierSettings ms = msg.settings[j];

                    GUILayout.BeginHorizontal();

                    ms.on = GUILayout.Toggle(ms.on, ms.description);
                    // Turning one setting on switches off every other setting in the same group.
                    if (ms.on)
                    {
                        for (int k = 0; k < msg.settings.Length; k++)
                        {
                            if (k != j)
                            {
                                msg.settings[k].on = false;
                            }
                        }

                        selectedAnyInGroup = true;
                    }

                    if (!ms.custom)
                    {
                        // enabledForPlayer needs at least numPlayers entries.
                        for (int k = 0; k < GameController.instance.numPlayers; k++)
                        {
                            ms.enabledForPlayer[k] = GUILayout.Toggle(ms.enabledForPlayer[k], "");
                        }
                    }
                    else
                    {
                        ms.floatValue = GUILayout.HorizontalSlider(ms.floatValue, ms.minValue, ms.maxValue);
                    }


                    GUILayout.EndHorizontal();
                }

            }

            GUILayout.Label("World Modifiers");

            for (int i = 0; i < WorldModifiersList.instance.worldModifiers.Length; i++)
            {
                ModifierSettingsGroup msg = WorldModifiersList.instance.worldModifiers[i];
                GUILayout.Label(string.Format("-- {0} --", msg.name));

                bool selectedAnyInGroup = false;
                for (int j = 0; j < msg.settings.Length; j++)
                {
                    ModifierSettings ms = msg.settings[j];

                    // World settings have no exclusivity, so several in a group can be on at once.
                    ms.on = GUILayout.Toggle(ms.on, ms.description);
                    selectedAnyInGroup = selectedAnyInGroup || ms.on;

                    if (ms.custom)
                    {
                        ms.floatValue = GUILayout.HorizontalSlider(ms.floatValue, ms.minValue, ms.maxValue);
                    }
                }

            }
        }


       
        

    }

}
