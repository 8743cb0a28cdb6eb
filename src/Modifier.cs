/*
 * Holds one modifier group's settings, rolls random choices for it and drives its menu row.
 * SetRandomIfNecesary is called with whether a match is new, and it uses the group's RandomMode to
 * decide whether SetRandom rolls one setting for all players or one per player. Update handles the
 * menu: it scrolls to the selected row, cycles the random mode on input, refreshes every setting
 * and sets the border, tooltip and value text. Modifier, the base of all modifiers, gives each one
 * an id, an Init step and a protected EnableModifier reached through a public wrapper.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

[Serializable]
public class ModifierSettingsGroup 
{
	//stored info
	public string name;
	public string id;
	public RandomMode random;
	public bool excludeFromRandom;
	[HideInInspector]public Toggle toggle;
	[HideInInspector]public MultiplePlayerSelect playerDisplay;
	[HideInInspector]public GameObject tooltip;
	[HideInInspector]public Text valueText;
	[HideInInspector]public Text text;
	[HideInInspector]public ModifiersList.ModifierCategory category;

	/// <summary>
	/// Not serialized, so it stays null until code assigns it, and SetRandom then skips the default
	/// fallback.
	/// </summary>
	[NonSerialized]public ModifierSettings defaultSettings;
	/// <summary>
	/// While true, no setting counts as non-default for the current-modifier icons.
	/// </summary>
	[HideInInspector]public bool randomIsDefault;
	public ModifierSettings[] settings;

	public bool IsRandom
	{
		get
		{
			return this.random != RandomMode.NotRandom;
		}
	}

	public void Reset(bool ballModifier) {
		if (this.IsRandom)
		{
			this.SetRandomMode(this.random, ballModifier);
			this.randomIsDefault = true;
		}
	}

	public void SetRandomMode(RandomMode mode, bool ballModifier) {
		this.random = mode;
		Update(ballModifier);
	}

	/// <summary>
	/// Per-match modes roll only when newMatch is true, and per-round modes roll on every call;
	/// NotRandom never rolls.
	/// </summary>
	public void SetRandomIfNecesary(bool newMatch, bool ballModifier) {
	
		switch (random) {
		case RandomMode.RandomPerMatch:
			if (newMatch) {
				SetRandom(ballModifier);
			}
			break;
		case RandomMode.RandomPerRound:
			SetRandom(ballModifier);
			break;

		case RandomMode.RandomPerPlayerPerMatch:
			if (newMatch) {
				SetRandom(ballModifier, false, true);
			}
			break;
		case RandomMode.RandomPerPlayerPerRound:
			SetRandom(ballModifier, false, true);
			break;

		}
	}

	public void SetRandom(bool ballModifier, bool shuffleMode = false, bool perPlayer = false) {

		// As in the menu for a random group, every setting goes off first, so the roll replaces
		// the last one instead of adding to it.
		for (int j = 0; j < this.settings.Length; j++)
		{
			this.settings[j].Apply(false, -1, ballModifier, false);
		}

		// Only in a whole-group roll outside shuffle mode, with GameModes random, does a draw
		// above 0.5 turn on the default setting instead.
		if (!perPlayer && !shuffleMode && GameModes.instance.IsRandom() && UnityEngine.Random.value > 0.5f) {
			if (this.defaultSettings != null)
			{
				this.defaultSettings.Apply(true, -1, ballModifier, true);
			}
		}
		else if (perPlayer) {
			// Each of the four players gets a separate draw, so the results may differ per player.
			for (int i = 0 ; i < 4 ; i++) {
				int index;
				ModifierSettings setting;
				// Redraws until the setting is neither excluded from random nor locked.
				do {
					index = UnityEngine.Random.Range(0, settings.Length);
					setting = settings[index];
				} while (setting.excludeFromRandom || setting.Locked);

				setting.Apply(true, i, ballModifier, !shuffleMode);
			}
		} else {
			int index;
			ModifierSettings setting;
			do {
				index = UnityEngine.Random.Range(0, settings.Length);
				setting = settings[index];
			} while (setting.excludeFromRandom || setting.Locked);
			
			setting.Apply(true, -1, ballModifier, !shuffleMode);
		}
	}

	public void Update(bool ballModifier) {
		bool selected = NewModifiersUI.instance.currentSelectable == toggle;
		bool random = IsRandom;

		if (selected) {
			

			// Keeps the selected row in view. With 25 rows and the first setting on row 12,
			// Clamp(10, 0, 20) / 20 = 0.5, so the normalized position is 0.5; rows 0 to 2 give 1,
			// the top.
			float screenVPos = Mathf.Clamp (settings[0].row - 2, 0, NewModifiersUI.instance.rows - 5) / (float)(NewModifiersUI.instance.rows - 5);
			NewModifiersUI.instance.scrollRect.verticalNormalizedPosition = 1f - screenVPos;

			if (GameController.instance.controller.l1) {
				category.SelectPrevious();
			}

			if (GameController.instance.controller.r1) {
				category.SelectNext();
			}

			GameController.instance.perPlayerUIHelp.enabled = ballModifier;
		}

		if (toggle != null && !selected && random) {
			toggle.targetGraphic.color = NewModifiersUI.instance.selectedAndNotFocussedColor;
		}


		if (toggle != null && selected && GameController.instance.state == GameController.State.Menu) {
	
			// R2 or X advances the mode. Ball groups cycle Round, Player & Round, Match, Player &
			// Match, then back to Round, while world groups alternate Round and Match. Neither
			// cycle leads back to NotRandom.
			if (GameController.instance.controller.r2 || GameController.instance.controller.x) {
				if (ballModifier) {
					switch (this.random)
					{
					case RandomMode.NotRandom:
						this.random = RandomMode.RandomPerRound;
						break;
					case RandomMode.RandomPerRound:
						this.random = RandomMode.RandomPerPlayerPerRound;
						break;
					case RandomMode.RandomPerPlayerPerRound:
						this.random = RandomMode.RandomPerMatch;
						break;

					case RandomMode.RandomPerMatch:
						this.random = RandomMode.RandomPerPlayerPerMatch;
						break;

					case RandomMode.RandomPerPlayerPerMatch:
						this.random = RandomMode.RandomPerRound;
						break;
					}
				} else {
					switch (this.random)
					{
					case RandomMode.NotRandom:
						this.random = RandomMode.RandomPerRound;
						break;
					case RandomMode.RandomPerRound:
						this.random = RandomMode.RandomPerMatch;
						break;

					case RandomMode.RandomPerMatch:
						this.random = RandomMode.RandomPerRound;
						break;
					}
				}
			}
		}
		
		// Under a random mode, every setting is switched off before its own Update.
		for (int j = 0; j < this.settings.Length; j++)
		{
			if (this.random != RandomMode.NotRandom) {
				this.settings[j].Apply(false, -1, ballModifier, false);
			}
			this.settings[j].Update(ballModifier);
		}
		if (this.playerDisplay != null)
		{
			if (ballModifier)
			{
				this.playerDisplay.SetPlayer(this.random != RandomMode.NotRandom, -1);
			}
			else
			{
				this.playerDisplay.SetAllBorder(this.random != RandomMode.NotRandom);
			}
		}
		if (this.tooltip != null)
		{
			if (selected)
			{
				if (this.text == null)
				{
					this.text = this.tooltip.GetComponentInChildren<Text>();
				}
				if (this.text != null)
				{
					this.text.text = this.GetTextForNextMode(this.random, ballModifier);
				}
			}
			// The tooltip shows only on the selected row, where it names the mode the next press
			// will pick.
			if (this.tooltip.gameObject.activeSelf != selected)
			{
				this.tooltip.transform.gameObject.SetActive(selected);
			}
		}
		if (random && this.valueText != null)
		{
			this.valueText.text = this.GetTextForCurrentMode(this.random);
		}
	}

	/// <summary>
	/// NotRandom and unknown modes both read Random Off.
	/// </summary>
	private string GetTextForCurrentMode(RandomMode mode)
	{
		switch (mode)
		{
		case RandomMode.NotRandom:
		default:
			return "Random Off";
		case RandomMode.RandomPerRound:
			return "Random Per Round";
		case RandomMode.RandomPerPlayerPerRound:
			return "Random Per Player & Round";
		case RandomMode.RandomPerMatch:
			return "Random Per Match";
		case RandomMode.RandomPerPlayerPerMatch:
			return "Random Per Player & Match";
		}
	}

	private string GetTextForNextMode(RandomMode mode, bool ballModifier)
	{
		if (ballModifier) {
			switch (mode)
			{
			case RandomMode.NotRandom:
			default:
				return "Random Per Round";
			case RandomMode.RandomPerRound:
				return "Random Per Player & Round";
			case RandomMode.RandomPerPlayerPerRound:
				return "Random Per Match";
			case RandomMode.RandomPerMatch:
				return "Random Per Player & Match";

			case RandomMode.RandomPerPlayerPerMatch:
				return "Random Per Round";
			}
		} else {
			switch (mode)
			{
			case RandomMode.NotRandom:
			default:
				return "Random Per Round";
			case RandomMode.RandomPerRound:
				return "Random Per Match";
			case RandomMode.RandomPerMatch:
				return "Random Per Round";

			}
		}
	}

	/// <summary>
	/// Returns the icon of the first setting that is on and counts as non-default, or null.
	/// </summary>
	public Sprite IsSetToNonDefaultAndReturnImageIfSoGetImage_World() {


		foreach (ModifierSettings setting in settings) {
			if (setting.on && this.IsRandomAndShouldShowImage(setting)) {
				return setting.iconEtc;
			}
		}



		
		return null;
	}

	/// <summary>
	/// Returns the setting's per-player flags if it counts as non-default, and otherwise four false
	/// flags.
	/// </summary>
	public bool[] IsSetToNonDefaultAndReturnImageIfSoGetImage_Ball(ModifierSettings setting) {
		if (this.IsRandomAndShouldShowImage(setting)) {		
			return setting.enabledForPlayer;
		}
		return new bool[4];
	}

	private bool IsRandomAndShouldShowImage(ModifierSettings setting)
	{
		// A setting is non-default when its group is set, randomness is not the group's default,
		// and the setting is not the default one, unless its group is random while GameModes is
		// not.
		return setting.modifierGroup != null && !setting.modifierGroup.randomIsDefault && (setting != this.defaultSettings || (setting.modifierGroup.IsRandom && !GameModes.instance.IsRandom()));
	}

	public ModifierSettings this[string modifierID] 
	{
		get{
			foreach (ModifierSettings setting in settings)
			{
				if (setting.id.Equals(modifierID)) {
					return setting;
				}
			}
			return null;
		}
	}




	public enum RandomMode
	{
		NotRandom,
		RandomPerMatch,
		RandomPerRound,
		RandomPerPlayerPerMatch,
		RandomPerPlayerPerRound
	}
}

public abstract class Modifier : MonoBehaviour
{
	public string id;
	
	public abstract void Init ();

	protected abstract void EnableModifier();

	/// <summary>
	/// Public entry point that runs the protected EnableModifier.
	/// </summary>
	public void FuckThisProtectedShit() {
		EnableModifier ();
	}

	/// <summary>
	/// Receives a setting's numeric value; the base ignores it.
	/// </summary>
	public virtual void SetValue(float value)
	{
	}
}
