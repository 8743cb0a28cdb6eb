/*
 * Sets the ball's power-up strength, which PowerUp uses to index strengthValues.
 */
using UnityEngine;

public class PowerupStrength : BallModifier {

	protected override void EnableModifier() {
		base.EnableModifier();
	}

	public override void SetValue(float value) {
		ball.powerupStrength = (int)value;
	}

}
