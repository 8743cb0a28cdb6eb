/*
 * Power-up that halts the ball and puts it into Aiming while the button is held. On release it
 * shoots the ball if it is still aiming and shooting is allowed. maxHoldDuration is read from the
 * strength table on the first Update after enabling.
 */
using UnityEngine;

public class DoubleJumpPowerUp : PowerUp {

	public AimPredictionLine aimer;

	public float force;
	bool once = false;

	protected override void EnableModifier () {
		base.EnableModifier();
		once = false;
		ball.isDoubleJumpInUse = false;
	}

	protected override void Update () {
		if (!once) {
			maxHoldDuration = GetStrength ();
			once = true;
		}

		base.Update ();
	}
	
	protected override void PowerUpActionHold () {
		if (ball.shootingAllowed) {
			ball.isDoubleJumpInUse = true;
			ball.rigidbody.velocity = Vector2.zero;
			ball.rigidbody.angularVelocity = 0;
			ball.rigidbody.Sleep();
			ball.state = BallControl.State.Aiming;
		}
	}

	protected override void PowerUpActionUp () {
		if (ball.shootingAllowed && ball.state == BallControl.State.Aiming) {
			ball.rigidbody.WakeUp();
			ball.Shoot();
		}
		ball.isDoubleJumpInUse = false;
	}

}
