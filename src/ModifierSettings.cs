/*
 * Holds one menu option for a modifier: its on state or per-player flags, its value and its UI
 * widgets. Reset seeds the flags from the inspector default. Apply changes them and keeps each
 * player in at most one option per group. Update reads controller input while the option is
 * focused and fires the callback for each flag that changed since the last frame. ApplyIfNecessary
 * pushes the value into a live modifier component. World modifiers use the single on flag; ball
 * modifiers use enabledForPlayer, four entries indexed by player number.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class ModifierSettings
{
	public string description;
	public string id;
	public bool excludeFromRandom;
	public bool lockedInDemoMode;
	/// <summary>
	/// The value passed to SetValue when the option is not custom and useFloatValue is set.
	/// </summary>
	public float setFloatValue;
	public Sprite iconEtc;
	public Modifier modifierInstance;
	public NewModifiersUI.OptionDelegate callback;

	/// <summary>
	/// Custom options take floatValue from the slider, clamped to minValue..maxValue when applied.
	/// </summary>
	[HideInInspector] public bool custom;
    [HideInInspector] public float minValue;
    [HideInInspector] public float maxValue;
    /// <summary>
    /// Copied from on in Reset; the entry marked as default becomes its group's defaultSettings.
    /// </summary>
    [HideInInspector] public bool defaultOption;
	public bool on;
	public bool useFloatValue=true;
	public bool[] enabledForPlayer;

	[HideInInspector] public float floatValue;
	[HideInInspector] public float[] playerFloatValues;
	/// <summary>
	/// Set by Reset; Apply relies on it for the random mode and for keeping players exclusive
	/// within the group.
	/// </summary>
	[NonSerialized] public ModifierSettingsGroup modifierGroup;

    // Holds Display References
    [HideInInspector] public Toggle toggle;
	[HideInInspector] public Slider slider;
	[HideInInspector] public GameObject tooltip;
	[HideInInspector] public Text tooltipText;
	[HideInInspector] public Text valueText;
	[HideInInspector] public MultiplePlayerSelect playerDisplay;
	[HideInInspector] public ModifiersList.ModifierCategory category;
    [HideInInspector] public int row;

    // Hold Previous Values So Can Work Out Which Flipped (C# Events Are Crap)
    private bool prevOn;
	/// <summary>
	/// The flags as of the last Update or UpdateGraphics, compared per player to find which ones
	/// changed.
	/// </summary>
	private bool[] prev = new bool[4];

	/// <summary>
	/// Only demo-locked options are locked, and only while the full version is not owned.
	/// </summary>
	public bool Locked { get { return lockedInDemoMode && !OuyaIAP.instance.IsFullVersion(); } }

    /// <summary>
    /// Must run before Apply or Update because it links the group. A locked option also needs
    /// toggle to be set.
    /// </summary>
    public void Reset( bool ballModifier, ModifierSettingsGroup modifierGroup ) {
		this.modifierGroup = modifierGroup;
		defaultOption = on;
		if ( defaultOption ) {
			modifierGroup.defaultSettings = this;
		}
        if ( ballModifier ) {
            if ( enabledForPlayer == null || enabledForPlayer.Length == 0 ) {
                enabledForPlayer = new bool[4];
            }
            for ( int i=0; i<4; i++ ) {
				enabledForPlayer[i] = defaultOption;
                // Refreshes the display after each flag is set and copies the flags into prev, so
                // these resets fire no callbacks in Update.
                UpdateGraphics( ballModifier );
            }
        }
        else {
            // World options go through Apply with the inspector's on value.
            Apply( on );
        }
		// Shows the toggle's Locked child.
		if ( Locked ) {
			toggle.transform.FindChild( "Locked" ).gameObject.SetActive( true );
		}
    }

    /// <summary>
    /// A playerNumber of -1 means all four players; any other value changes only that player's
    /// flag. fromGameMode marks calls made by game-mode setup or by this method itself, and those
    /// calls skip the random-group reset.
    /// </summary>
    public void Apply( bool value, int playerNumber=-1, bool ballModifier=false, bool fromGameMode=false ) {

        // Values <On> & <Random> Override <All> Or <One>

        if ( playerNumber == -1 ) {
        	// Clearing random here means the per-player calls below find the group not random and
        	// skip their own reset.
        	if ( value && !fromGameMode ) {
        		modifierGroup.random = ModifierSettingsGroup.RandomMode.NotRandom;
        	}
            for ( int i=0; i<4; i++ ) {
                Apply( value, i, ballModifier, fromGameMode );
            }
			// Only world options store on; ball options keep their state only in enabledForPlayer.
			if ( !ballModifier ) {
				on = value;
			}
            // prev is not updated, so Update's change check sees the new flags and fires the
            // callback.
            UpdateGraphics( ballModifier, false );
        }

        // Values <On> Always Override <All> Or <One>

        else {
            if ( enabledForPlayer == null || enabledForPlayer.Length == 0 ) {
                enabledForPlayer = new bool[4];
            }
            enabledForPlayer[playerNumber] = value;

            // Turning a player on by hand in a random ball group makes the group manual and gives
            // every other player the group's default setting.
            if ( !fromGameMode && ballModifier && modifierGroup != null && value && modifierGroup.IsRandom ) {

                // Update Ball Modifier Group To Be Manual (Random => False)
                modifierGroup.random = ModifierSettingsGroup.RandomMode.NotRandom;

                // Default => Clear All Other Flags
                if ( modifierGroup.defaultSettings == null ) {
                    Debug.LogErrorFormat( "Missing default settings for {0}", modifierGroup.name );
                }
                else {
                    for ( int i=0; i<4; i++ ) {
                        if ( i != playerNumber ) {
                            // The nested call passes fromGameMode as true, so it does not re-enter
                            // this branch; it also clears those players from every other setting,
                            // this one included.
                            modifierGroup.defaultSettings.Apply( true, i, true, true );
                        }
                    }
                }
            }

			// For All Other Settings, Remove Them From This Player Living In Multiple Camps

			if ( modifierGroup != null ) {
				// Clears this player from every other setting in the group, so after the call the
				// player is enabled in at most this one. Entries with a missing or too-short flag
				// array are skipped.
				for ( int i=0; i<modifierGroup.settings.Length; i++ ) {
					if ( modifierGroup.settings[i].id != id && modifierGroup.settings[i].enabledForPlayer != null && playerNumber < modifierGroup.settings[i].enabledForPlayer.Length ) {
						modifierGroup.settings[i].enabledForPlayer[playerNumber] = false;
						modifierGroup.settings[i].UpdateGraphics( true );
					}
				}
                UpdateGraphics( ballModifier, false );
			}
        }
    }

    /// <summary>
    /// Ball options show each player's flag, and world options show on as the border. Passing
    /// updatePrevArray as false keeps prev, so the next Update reports the change.
    /// </summary>
    public void UpdateGraphics( bool ballModifier, bool updatePrevArray=true ) {
        if ( playerDisplay != null ) {
            if ( ballModifier ) {
                for ( int i=0; i<enabledForPlayer.Length; i++ ) {
                    playerDisplay.SetPlayer( enabledForPlayer[i], i );
                }
            }
            else {
                playerDisplay.SetAllBorder( on );
            }
        }
        if ( updatePrevArray ) {
            // Clone gives prev its own copy, so later writes to enabledForPlayer show up as
            // differences.
            prev = (bool[])enabledForPlayer.Clone();
        }
    }

    /// <summary>
    /// Called each frame per option; ballModifier must match the kind of option passed to Reset and
    /// Apply.
    /// </summary>
    public void Update( bool ballModifier ) {

        // Input is handled only while the modifiers menu is open, the game is in the menu state
        // and this option's toggle is focused.
        bool selected = NewModifiersUI.instance.isOpen && NewModifiersUI.instance.currentSelectable == toggle && GameController.instance.state == GameController.State.Menu;

        // On-Off Stuff

        if ( !ballModifier ) {
            if ( selected && !Locked ) {
                // The x or r2 input turns a world option on for everyone; nothing here turns it
                // off.
                if ( GameController.instance.controller.r2 || GameController.instance.controller.x ) {
                    Apply( true );
                }
            }
			// Fires with player -1 whenever on differs from the previous frame, whatever changed
			// it.
			if ( on != prevOn && callback != null ) {
               	callback( on, -1 );
            }
			prevOn = on;
		}

        // Per Player Stuff

        else {

      	    if ( enabledForPlayer == null || enabledForPlayer.Length == 0 ) {
                enabledForPlayer = new bool[4];
            }

            if ( toggle != null && selected && !Locked ) {
                // With l2 held, x, square, triangle and circle turn on players 0, 1, 2 and 3;
                // without it, x or r2 turns on all four.
                if ( GameController.instance.controller.l2_hold ) {
                    if ( GameController.instance.controller.x ) {
                        Apply( true, 0, true );
                    }
                    if ( GameController.instance.controller.square ) {
                        Apply( true, 1, true );
                    }
                    if ( GameController.instance.controller.triangle ) {
                        Apply( true, 2, true );
                    }
                    if ( GameController.instance.controller.circle ) {
                        Apply( true, 3, true );
                    }
                }
                else if ( GameController.instance.controller.x || GameController.instance.controller.r2 ) {
                    for ( int i=0; i<4; i++ ) {
                        Apply( true, i, true );
                    }
                }
            }

			// Check For Change

			for ( int i=0; i<4; i++ ) {
               	// Each player whose flag differs from the previous frame gets its own callback
               	// with the new value.
               	if ( enabledForPlayer[i] != prev[i] ) {
               	    callback( enabledForPlayer[i], i );
               	}
				prev[i] = enabledForPlayer[i];
            }
        }

        // Custom slider values are read back every frame without clamping; clamping happens in
        // ApplyIfNecessaryShared.
        if ( custom && slider != null ) {
            floatValue = slider.value;
        }

        // Work Out State Of Selected

        bool selectedState = false;
        // A ball option counts as on when any player has it.
        if ( ballModifier ) {
            for ( int i=0; i<enabledForPlayer.Length; i++ ) {
                selectedState |= enabledForPlayer[i];
            }
        }
        else {
            selectedState = on;
        }
        
        // Highlight Selected Option

        if ( selected ) {

            // Scrolled Idiocy

            float yFactor = Mathf.Clamp( row-2, 0, NewModifiersUI.instance.rows-5 ) / (float)( NewModifiersUI.instance.rows-5);
            // Keeps the focused row in view: yFactor = clamp(row-2, 0, rows-5)/(rows-5). With 12
            // rows and row 6 that is 4/7, so the position is about 0.43; rows 0 to 2 stay at the
            // top.
            NewModifiersUI.instance.scrollRect.verticalNormalizedPosition = 1-yFactor;

            // Next/ Prev Category

            if ( GameController.instance.controller.l1 ) {
                // l1 and r1 move focus to the first item of the previous or next category, if
                // BuildNavigation linked one.
                category.SelectPrevious();
            }
            if ( GameController.instance.controller.r1 ) {
                category.SelectNext();
            }

            // The per-player help is shown only while a ball option is focused.
            GameController.instance.perPlayerUIHelp.enabled = ballModifier;
        }

        // If Not Focussed & On => Dark Colour

		if ( toggle != null && !selected && selectedState ) {
			// An option that is on but not focused gets the darker selected colour.
			toggle.targetGraphic.color = NewModifiersUI.instance.selectedAndNotFocussedColor;
		}
		// The tooltip is visible only while the option is focused.
		if ( tooltip != null && tooltip.gameObject.activeSelf != selected ) {
			tooltip.SetActive( selected );
		}

        // Set Value Text

        if ( valueText != null ) {
            if ( ballModifier ) {
                // A ball option shows its description only when all four players have it on.
                bool theValue = true;
                for ( int i=0; i<4; i++ ) {
                    theValue &= enabledForPlayer[i];
                }
                if ( theValue ) {
                    valueText.text = description;
                }
            }
            else {
                if ( on ) {
                    valueText.text = description;
                }
            }
        }
    }

    // BallModifier

    public void ApplyIfNecessary( BallModifier component, BallControl ball ) {
        // Null components are ignored.
        if ( component == null ) {
            return;
        }
        // Applies only when this option is on for the ball's player; a flag array shorter than the
        // player number counts as off.
        if ( enabledForPlayer.Length > ball.playerNumber && enabledForPlayer[ball.playerNumber] ) {
            ApplyIfNecessaryShared( component );
        }
    }

    // WorldModifier

    public void ApplyIfNecessary( WorldModifier component ) {
        if ( component == null ) {
            return;
        }
        // A world option applies only while it is on.
        if ( on ) {
            ApplyIfNecessaryShared( component );
        }
    }

    /// <summary>
    /// Shared by both ApplyIfNecessary overloads. Custom options pass the clamped slider value,
    /// e.g. 12 with a range of 0 to 10 gives 10. Otherwise setFloatValue is passed if useFloatValue
    /// is set, and if neither holds, SetValue is not called.
    /// </summary>
    public void ApplyIfNecessaryShared( Modifier component ) {
        if ( custom ) {
            component.SetValue( Mathf.Clamp( floatValue, minValue, maxValue ) );
        }
        else if ( useFloatValue ) {
            component.SetValue( setFloatValue );
        }

        // Reset Modifier (If Was On Disabled)
        component.enabled = false;
        component.enabled = true;
        component.FuckThisProtectedShit();
    }
}
