/*
 * Describes one game-mode preset: a global random mode plus a list of per-modifier setups. Init
 * marks the mode locked when any fixed modifier it names is locked. Apply first returns every ball
 * and world modifier group to its default options, then (unless the mode is custom and the full
 * version is absent) applies the global random mode, and finally applies each setup either as a
 * fixed modifier or as a random mode for its category. GetModifier finds modifiers by category and
 * subcategory in the ball or world list, and logs and returns null when the lookup fails.
 */
using UnityEngine;

[System.Serializable]
public class GameMode
{
    /// <summary>
    /// NotRandom leaves groups fixed; any other value goes to every group that is not excluded from
    /// random selection.
    /// </summary>
    public ModifierSettingsGroup.RandomMode useRandomMode;

    [HideInInspector]
    public bool isCustom;

    bool locked;
    public bool Locked
    {
        get
        {
            // Custom modes are also locked whenever the full version is absent, no matter what
            // Init found.
            return locked || (isCustom && !OuyaIAP.instance.IsFullVersion());
        }
    }

    /// <summary>
    /// Only setups fixed to NotRandom are checked, so random setups and modifiers that cannot be
    /// found never lock the mode.
    /// </summary>
    public void Init()
    {
        locked = false;
        foreach(ModifierSetUp setup in modifierValues)
        {
            if(setup.randomMode == ModifierSettingsGroup.RandomMode.NotRandom)
            {
                ModifierSettings modifier = GetModifier(setup);
                if(modifier != null && modifier.Locked)
                {
                    locked = true;
                }
            }
        }
    }

    /// <summary>
    /// Any exception thrown by the lookup is logged with the ids, and null is returned.
    /// </summary>
    private ModifierSettings GetModifier(ModifierSetUp settings)
    {
        ModifierSettings modifier = null;
        if(settings.ballModifier)
        {
            try
            {
                modifier = BallModifiersList.instance[settings.categoryID][settings.subCategoryID];
            }
            catch(System.Exception)
            {
                Debug.LogErrorFormat("Cannot find category {0} group {1}", settings.categoryID, settings.subCategoryID);
            }
        }
        else
        {
            try
            {
                modifier = WorldModifiersList.instance[settings.categoryID][settings.subCategoryID];
            }
            catch(System.Exception)
            {
                Debug.LogErrorFormat("Cannot find category {0} group {1}", settings.categoryID, settings.subCategoryID);
            }
        }
        return modifier;
    }

    public void Apply()
    {
        foreach(ModifierSettingsGroup group in BallModifiersList.instance.ballModifiers)
        {
            // First pass: every ball group is set to NotRandom, and each default option is applied
            // for players 0 to 3, so whatever comes next starts from defaults.
            group.SetRandomMode(ModifierSettingsGroup.RandomMode.NotRandom, true);
            //Set all the modifiers to the default value first:
            foreach(ModifierSettings settings in group.settings)
            {
                if(settings.defaultOption)
                {
                    for(int i=0; i<4; i++)
                    {
                        settings.Apply(true, i, true, true);
                        settings.UpdateGraphics(true, true);
                    }
                }
            }
        }
        foreach(ModifierSettingsGroup group in WorldModifiersList.instance.worldModifiers)
        {
            group.SetRandomMode(ModifierSettingsGroup.RandomMode.NotRandom, false);
            //Set all the modifiers to the default value first:
            foreach(ModifierSettings settings in group.settings)
            {
                if(settings.defaultOption)
                {
                    // World modifiers use player -1 rather than a per-player index.
                    settings.Apply(true, -1, false, true);
                }
            }
        }

        //Custom game modes only apply their settings with the full version
        if(!OuyaIAP.instance.IsFullVersion() && isCustom)
        {
            return;
        }

        // Applied after the defaults, and the setups below come after this, so a specific setup
        // overrides the global random mode.
        if(useRandomMode != ModifierSettingsGroup.RandomMode.NotRandom)
        {
            foreach(ModifierSettingsGroup group in BallModifiersList.instance.ballModifiers)
            {
                if(!group.excludeFromRandom)
                    group.SetRandomMode(useRandomMode, true);
            }
            foreach(ModifierSettingsGroup group in WorldModifiersList.instance.worldModifiers)
            {
                if(!group.excludeFromRandom)
                    group.SetRandomMode(useRandomMode, false);
            }
        }
        foreach(ModifierSetUp settings in modifierValues)
        {
            if(settings.randomMode == ModifierSettingsGroup.RandomMode.NotRandom)
            {
                ModifierSettings modifier = GetModifier(settings);
                if(modifier != null)
                {
                    if(settings.ballModifier)
                    {
                        // Applies only for players whose flag is true, e.g. {true, false, false,
                        // true} applies to players 0 and 3; the others keep the default from the
                        // first pass.
                        if(settings.usePerPlayerSetting)
                        {
                            for(int i=0; i<settings.perPlayerSetting.Length; i++)
                            {
                                if(settings.perPlayerSetting[i])
                                    modifier.Apply(settings.perPlayerSetting[i], i, true, true);
                            }
                        }
                        else
                        {
                            for(int i=0; i<4; i++)
                            {
                                modifier.Apply(true, i, true, true);
                            }
                        }
                    }
                    else
                    {
                        modifier.Apply(true, -1, settings.ballModifier, true);
                    }
                    modifier.UpdateGraphics(settings.ballModifier, true);
                }
            }
            else
            {
                // A random setup sets the random mode for its whole category; subCategoryID is not
                // used here.
                ModifierSettingsGroup group = null;
                if(settings.ballModifier)
                {
                    try
                    {
                        group = BallModifiersList.instance[settings.categoryID];
                    }
                    catch(System.Exception)
                    {
                        Debug.LogErrorFormat("Cannot find category {0}", settings.categoryID);
                    }
                }
                else
                {
                    try
                    {
                        group = WorldModifiersList.instance[settings.categoryID];
                    }
                    catch(System.Exception)
                    {
                        Debug.LogErrorFormat("Cannot find category {0}", settings.categoryID);
                    }
                }
                if(group != null)
                {
                    group.SetRandomMode(settings.randomMode, settings.ballModifier);
                }
            }
        }
    }

    /// <summary>
    /// One entry of a mode: ballModifier chooses the ball or world list, and categoryID and
    /// subCategoryID pick the modifier within it.
    /// </summary>
    [System.Serializable]
    public class ModifierSetUp
    {
        public string description;

        [HideInInspector]
        public bool expandedInEditor;

        public bool ballModifier;
        public string categoryID;
        public string subCategoryID;
        public bool usePerPlayerSetting;
        /// <summary>
        /// Indexed by player number and used only when usePerPlayerSetting is true.
        /// </summary>
        public bool[] perPlayerSetting;
        public ModifierSettingsGroup.RandomMode randomMode;
    }

    public ModifierSetUp[] modifierValues;
}
