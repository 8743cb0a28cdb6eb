/*
 * Power-up that freezes the ball while held and, on release, wakes it with velocity (0, -1). Its
 * hold limit comes from the strength table on the first Update after enabling.
 */
using UnityEngine;

public class StopPowerUp : PowerUp {

	bool once;

	protected override void PowerUpActionHold()
	{
		ball.rigidbody.velocity = Vector2.zero;
		ball.rigidbody.angularVelocity = 0;
		ball.state = BallControl.State.Moving;
	}
	
	protected override void PowerUpActionUp()
	{
		ball.rigidbody.WakeUp();
		ball.rigidbody.velocity = -Vector2.up;
		ball.state = BallControl.State.Moving;
	}

	protected override void EnableModifier () {
		base.EnableModifier();
		once = false;
	}

	protected override void Update () {
		if (!once) {
			maxHoldDuration = GetStrength ();
			once = true;
		}

		base.Update ();
	}
}
