/*
 * Shows a canvas of icons for the modifiers that currently differ from their defaults. Show first
 * destroys the icons from its last call. It then gathers ball settings with their per-player
 * flags, plus world groups that have a non-default setting on. Finally it builds one icon per
 * entry from the prefab, under this object. Ball icons mark which players have the setting, while
 * world icons get no border. Awake must run before Show, and Show reads both the ball and world
 * list instances, so both must exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentModifiersUI : MonoBehaviour
{
	/// <summary>
	/// One icon to build: its sprite, whether it belongs to a ball modifier, and the per-player
	/// flags for ball modifiers.
	/// </summary>
	public class SpriteAndPlayerCombo
	{
		public Sprite sprite;
		public bool ballModifier;
		public bool[] forPlayers;
	}

	public static CurrentModifiersUI instance;

	public Canvas canvas;

	public GameObject currentModifierIconPrefab; 

	private List<SpriteAndPlayerCombo> sprites;
	private List<GameObject> instantiatedImages;

	public void Awake()
	{
		CurrentModifiersUI.instance = this;
		this.sprites = new List<SpriteAndPlayerCombo>();
		this.instantiatedImages = new List<GameObject>();
	}

	public void Update()
	{
	}

	public void Show()
	{
		this.canvas.enabled = true;
		foreach (GameObject icon in this.instantiatedImages)
		{
			UnityEngine.Object.Destroy(icon);
		}
		// Clearing both lists makes repeated Show calls rebuild the icons instead of piling them
		// up.
		this.sprites.Clear();
		this.instantiatedImages.Clear();
		ModifierSettingsGroup[] ballModifiers = BallModifiersList.instance.ballModifiers;
		for (int i = 0; i < ballModifiers.Length; i++)
		{
			ModifierSettingsGroup modifierSettingsGroup = ballModifiers[i];
			ModifierSettings[] settings = modifierSettingsGroup.settings;
			for (int j = 0; j < settings.Length; j++)
			{
				ModifierSettings modifierSettings = settings[j];
				bool[] forPlayers = modifierSettingsGroup.IsSetToNonDefaultAndReturnImageIfSoGetImage_Ball(modifierSettings);
				bool anyPlayer = false;
				// ORs all the flags, so an icon is added if any player has the setting; for
				// example, {false, true, false, false} qualifies.
				for (int l = 0; l < forPlayers.Length; l++)
				{
					anyPlayer |= forPlayers[l];
				}
				if (anyPlayer)
				{
					this.sprites.Add(new CurrentModifiersUI.SpriteAndPlayerCombo
					{
						sprite = modifierSettings.iconEtc,
						forPlayers = forPlayers,
						ballModifier = true
					});
				}
			}
		}

		ModifierSettingsGroup[] worldModifiers =  WorldModifiersList.instance.worldModifiers;
		for (int i = 0; i < worldModifiers.Length; i++)
		{
			ModifierSettingsGroup modifierSettingsGroup = worldModifiers[i];
			Sprite sprite = modifierSettingsGroup.IsSetToNonDefaultAndReturnImageIfSoGetImage_World();
			if (sprite != null)
			{
				this.sprites.Add(new CurrentModifiersUI.SpriteAndPlayerCombo
				{
					sprite = sprite
				});
			}
		}
		foreach (CurrentModifiersUI.SpriteAndPlayerCombo spriteAndPlayerCombo in this.sprites)
		{
			GameObject icon = UnityEngine.Object.Instantiate<GameObject>(this.currentModifierIconPrefab);
			icon.transform.SetParent(base.transform, false);
			Image image = icon.GetComponent<Image>();
			// A null sprite leaves the prefab's own image in place.
			if (spriteAndPlayerCombo.sprite != null)
			{
				image.sprite = spriteAndPlayerCombo.sprite;
			}
			MultiplePlayerSelect playerSelect = icon.GetComponentInChildren<MultiplePlayerSelect>();
			if (spriteAndPlayerCombo.ballModifier)
			{
				// Player j's marker follows flag j.
				for (int j = 0; j < spriteAndPlayerCombo.forPlayers.Length; j++)
				{
					playerSelect.SetPlayer(spriteAndPlayerCombo.forPlayers[j], j);
				}
			}
			else
			{
				// World entries carry no player flags, so all borders are turned off.
				playerSelect.SetAllBorder(false);
			}
			this.instantiatedImages.Add(icon);
		}
	}

	public void Hide()
	{
		this.canvas.enabled = false;
	}
}
