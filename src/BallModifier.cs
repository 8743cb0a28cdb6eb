/*
 * Keeps one persistent list of ball modifier groups and a table from each modifier id to every
 * settings entry that uses it. On Init, each BallModifier finds its ball and applies each matching
 * entry to itself, so the list must already be enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BallModifiersList : MonoBehaviour 
{
	public static BallModifiersList instance;
	
	public ModifierSettingsGroup[] ballModifiers;

	private Dictionary<string, List<ModifierSettings>> ballLookup ; 

	public void OnEnable() {
		// Any later copy destroys itself, which keeps a single instance and a single lookup.
		if (instance != null) {
			DestroyImmediate(gameObject);
			return;
		} else {
			instance = this;
			DontDestroyOnLoad(this);
		
			//initialize look up table from modifier types to settings
			ballLookup = new Dictionary<string, List<ModifierSettings>>();
			foreach (ModifierSettingsGroup group in ballModifiers) {
				foreach (ModifierSettings setting in group.settings) {
					Modifier modifier = setting.modifierInstance;
					if (modifier != null) {
						string id = modifier.id;
						if (!ballLookup.ContainsKey(id)) {
							ballLookup.Add(id, new List<ModifierSettings>());
						}
						ballLookup[id].Add(setting);
						// Pads the per-player flags: a length-2 array is replaced by four false
						// flags.
						if (setting.enabledForPlayer.Length < 4) {
							setting.enabledForPlayer = new bool[4];
						}
					}
				}
			}
		}
	}

	public void SetRandomIfNecessary(bool newMatch) {
		foreach (ModifierSettingsGroup group in ballModifiers)
		{
			group.SetRandomIfNecesary(newMatch, true);
		}
	}

	public void Reset() {
	}

	/// <summary>
	/// Linear search that returns the first group with a matching id, or null.
	/// </summary>
	public ModifierSettingsGroup this[string groupID] 
	{
		get{
			foreach (ModifierSettingsGroup group in ballModifiers)
			{
				if (group.id.Equals(groupID)) {
					return group;
				}
			}
			return null;
		}
	}

	public List<ModifierSettings> GetSettingsForModifier(string byID) {
		// Unknown ids give a new empty list, so callers can loop without null checks.
		if (!ballLookup.ContainsKey (byID)) {
			return new List<ModifierSettings>();
		}
		return ballLookup [byID];
	}
}


public abstract class BallModifier : Modifier
{
	protected BallControl ball;
	
	protected override void EnableModifier() {
	}
	
	public override void Init() {
		ball = GetComponent<BallControl>();
		enabled = false;
		
		// Without a BallControl on this object, no settings are applied.
		if (ball != null) {
			List<ModifierSettings> settings = BallModifiersList.instance.GetSettingsForModifier(id);
			for (int i = 0 ; i < settings.Count ; i++) {
				settings[i].ApplyIfNecessary(this, ball);
			}
		}
	}
}
