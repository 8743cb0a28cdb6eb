/*
 * When enabled, makes objects on the ball's own layer ignore collisions with each other.
 */
using UnityEngine;

public class DontCollideWithOtherBalls : BallModifier
{

	protected override void EnableModifier() {
		base.EnableModifier ();
		Physics2D.IgnoreLayerCollision (gameObject.layer, gameObject.layer);
	}

}
