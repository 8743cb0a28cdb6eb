/*
 * When enabled, either restores the terraformer's default hole shapes or replaces its hole
 * colliders with holeTypes.
 */
using UnityEngine;

public class HoleOverride : WorldModifier {

    public PolygonCollider2D[] holeTypes;
	public bool orUseDefaults;
   
    protected override void EnableModifier() {
		base.EnableModifier();
		if ( orUseDefaults ) {
			Terraformer.instance.DefaultHoles();
		} else {
			Terraformer.instance.curvesHole = holeTypes;
		}
    }
}
