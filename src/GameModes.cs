/*
 * Holds the list of game modes and the currently selected one, reached through a static instance
 * set in Awake. Each Settings entry is both data and its own UI row. Apply makes the entry current
 * and applies its mode. Update runs once per frame for each entry: while the entry's toggle has
 * focus it reacts to controller input, scrolls the list to that entry and shows the delete hint
 * for custom modes, and it tints the current entry when it is not focused.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System;
using UnityEngine.UI;

public class GameModes : MonoBehaviour
{
    public static GameModes instance;
    [HideInInspector]
    public Settings currentMode;
    public List<Settings> modes;

    public void Awake()
    {
        instance = this;
        // At least one mode must be listed, and the first becomes the default.
        currentMode = modes[0];
    }

    public bool IsRandom()
    {
        // Every random mode other than NotRandom counts as random.
        return currentMode.mode.useRandomMode != ModifierSettingsGroup.RandomMode.NotRandom;
    }

    [System.Serializable]
    public class Settings
    {
        public string description;
        public Sprite iconEtc;
        public GameMode mode;
       
        //UI related
        [HideInInspector]
        public Toggle toggle;
        [HideInInspector]
        public MultiplePlayerSelect playerDisplay;
        [HideInInspector]
        public GameModesUI.OptionDelegate callback;
        [HideInInspector]
        public float row;

        private Settings prev;

        /// <summary>
        /// With firstTime set, only the player display border changes. With value false, the border
        /// is updated but the current mode is left as it is.
        /// </summary>
        public void Apply(bool value, bool firstTime=false)
        {
            if (!firstTime)
            {
                if (value)
                {
                    GameModes.instance.currentMode = this;
                    this.mode.Apply();
                }
            }

            if (playerDisplay != null)
            {
                playerDisplay.SetAllBorder(value);
            }
        }

        /// <summary>
        /// Runs per frame for each mode entry; focused means this entry has focus, and active means
        /// it is the active mode.
        /// </summary>
        public void Update()
        {
            bool focused = GameModesUI.instance.currentSelectable == toggle;
            bool active = GameModes.instance.currentMode == this;

            if (focused)
            {
                if (GameController.instance.controller.r2 || GameController.instance.controller.x)
                {
                    // Locked modes ignore the confirm buttons while focused.
                    if (!mode.Locked)
                    {
                        callback(true);
                    }
                }

                if (mode.isCustom && GameController.instance.controller.circle)
                {
                    // The saved custom mode is deleted by its description, so the description
                    // identifies it.
                    SavedGameModes.instance.Delete(description);
                }

                //scroll into view; with no more than four rows nothing is hidden, so the list stays at the top
                var v = GameModesUI.instance.rows > 4 ? Mathf.Clamp(this.row - 2, 0, (GameModesUI.instance.rows - 4)) / (GameModesUI.instance.rows - 4) : 0;
                // Example: 10 rows with this entry on row 5 gives v = clamp(3, 0, 6) / 6 = 0.5, so
                // the position is 0.5; rows 0 to 2 give v = 0, which keeps the top.
                GameModesUI.instance.scrollRect.verticalNormalizedPosition = 1f - v;

                if (this.mode.isCustom)
                    GameModesUI.instance.deleteTooltip.enabled = true;
            }

            if (toggle != null)
            {
                if (!focused && active)
                {
                    // Only the current, unfocused entry is recoloured here; other states are not
                    // touched by this method.
                    toggle.targetGraphic.color = GameModesUI.instance.selectedAndNotFocussedColor;
                }
            }
        }
    }
}
