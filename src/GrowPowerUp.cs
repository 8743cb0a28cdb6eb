/*
 * Power-up that scales the ball by delta per second while held. The scale is kept uniform between
 * 0.1 and 10, judged by the x scale.
 */
using UnityEngine;

public class GrowPowerUp : PowerUp {

	public float delta = 1.0f;

	protected override void PowerUpActionHold ()
	{
		transform.localScale += Vector3.one * delta * Time.deltaTime;
		if (transform.localScale.x < 0.1f) {
			transform.localScale = Vector3.one * 0.1f;
		} else if (transform.localScale.x > 10.0f) {
			transform.localScale = Vector3.one * 10.0f;
		}
	}

	public override void SetValue (float value)
	{
		delta = value;
	}
}
