/*
 * A base for world modifiers: Init finds every settings entry registered under this modifier's id
 * and lets each one apply itself if it is on, so when several are on, the last one's value wins.
 * EnableModifier does nothing here.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldModifier : Modifier
{
    public override void Init() {

        List<ModifierSettings> worldModifiers = WorldModifiersList.instance.GetSettingsForModifier( id);
        for ( int i=0; i<worldModifiers.Count; i++ ) {
            worldModifiers[i].ApplyIfNecessary( this );
        }
    }

    protected override void EnableModifier() {
    }
}
