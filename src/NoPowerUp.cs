/*
 * Power-up whose Reset sets the ball's power-up count and remaining uses to zero.
 */
using UnityEngine;

public class NoPowerUp : PowerUp {

	public override void Reset() {
		ball.powerupCount = 0;
		ball.powerupUsesRemaining = 0;
	}

	protected override void PowerUpAction () {
		base.PowerUpAction();
	}
}
