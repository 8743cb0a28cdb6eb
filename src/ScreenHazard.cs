/*
 * Activates each named LavaMovement hazard with the shared speed and distance, and sets the colour
 * theme by lava type: sky fall for falling lava, lava for rising lava, and letterbox when both are
 * used. SetValue sets only the speed.
 */
using UnityEngine;

public class ScreenHazard : WorldModifier
{
    public float speed;
	public float distance;
    public string[] hazardsToUse;
	public bool risingLava;
	public bool fallingLava;

    protected override void EnableModifier() {
		base.EnableModifier();
		// The Hazards To Show

        foreach ( string s in hazardsToUse ) {
            LavaMovement hazard = GameObject.Find( s ).GetComponent<LavaMovement>();
            hazard.enabled = true;
			hazard.collider.enabled = true;
			hazard.speed = speed;
			hazard.maxDistance = distance;
			if ( hazard.name == "FallingLava" ) {
				fallingLava = true;
				ColorManager.instance.SetSkyFall();
			}
			if ( hazard.name == "RisingLava" ) {
				risingLava = true;
				ColorManager.instance.SetLava();
			}
		}

		if ( risingLava && fallingLava ) {
			ColorManager.instance.SetLetterbox();
		}
    }

    #region implicit (with () )
    public override void SetValue( float value ) {
        speed = value;
    }
    #endregion
}
