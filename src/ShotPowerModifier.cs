/*
 * Sets the ball's powerScale to shotPower when enabled, so a SetValue only takes effect at the
 * next enable.
 */
using UnityEngine;

public class ShotPowerModifier : BallModifier
{
	public float shotPower;

	private BallControl ballControl;
	
	protected override void EnableModifier() {
		base.EnableModifier();
		ballControl = GetComponent<BallControl>();
		ballControl.powerScale = shotPower;
	}
	
	public override void SetValue( float value ) {
		shotPower = value;
	}
}
