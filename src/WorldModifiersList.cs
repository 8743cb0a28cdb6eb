/*
 * Keeps the single persistent set of world modifier groups. The first instance to enable becomes
 * the singleton, survives scene loads and maps each modifier instance id to the settings that use
 * it; later copies destroy themselves. The indexer and the lookup serve the menus, and Reset
 * disables every modifier instance before re-initialising them.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldModifiersList : MonoBehaviour {
    public static WorldModifiersList instance;
    public ModifierSettingsGroup[] worldModifiers;

    private Dictionary<string, List<ModifierSettings>> worldLookup;

    public void OnEnable()
    {
        if (instance != null)
        {
            // A second copy removes its whole GameObject and builds no lookup.
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);

        worldLookup = new Dictionary<string, List<ModifierSettings>>();

        // Build lookup table
        foreach (ModifierSettingsGroup category in worldModifiers)
        {
            foreach (ModifierSettings setting in category.settings)
            {
                Modifier worldModifier = setting.modifierInstance;
                if (worldModifier == null)
                    continue;

                string id = worldModifier.id;
                // Several settings may share one modifier id, so each id maps to a list kept in
                // group order.
                if (!worldLookup.ContainsKey(id))
                    worldLookup.Add(id, new List<ModifierSettings>());

                worldLookup[id].Add(setting);
            }
        }
    }

    public ModifierSettingsGroup this[string groupID]
    {
        // Linear search by group id; returns null for an unknown id, which the menu builders treat
        // as a group to skip.
        get { foreach (ModifierSettingsGroup worldModifier in worldModifiers) if (worldModifier.id.Equals(groupID)) return worldModifier; return null; }
    }

    public List<ModifierSettings> GetSettingsForModifier(string byID)
    {
        if (!worldLookup.ContainsKey(byID))
            return new List<ModifierSettings>();

        return worldLookup[byID];
    }

    public void EnableModifierById(string byID)
    {


    }

    public void DisableModifierById(string byID)
    {

    }

    public void SetRandomIfNecessary(bool newMatch)
    {
        for (int i = 0; i < worldModifiers.Length; i++)
            worldModifiers[i].SetRandomIfNecesary(newMatch, false);
    }

    public void Reset()
    {
        // Two passes: every instance is disabled before any Init runs, so no Init sees another
        // still enabled.
        for (int i = 0; i < worldModifiers.Length; i++)
        {
            ModifierSettingsGroup group = worldModifiers[i];
            for (int s = 0; s < group.settings.Length; s++)
                if (group.settings[s].modifierInstance != null)
                    group.settings[s].modifierInstance.enabled = false;
        }
        for (int i = 0; i < worldModifiers.Length; i++)
        {
            ModifierSettingsGroup group = worldModifiers[i];
            for (int s = 0; s < group.settings.Length; s++)
                if (group.settings[s].modifierInstance != null)
                    group.settings[s].modifierInstance.Init();
        }
    }

    public T GetEnabledModifierOfType<T>() where T : WorldModifier
    {
        // Looks only at components on this GameObject and returns the first enabled one of type T,
        // or null.
        T[] components = this.GetComponents<T>();
        foreach (T item in components)
        {
            if (item.enabled)
                return item;
        }
        return null;
    }
}
