/*
 * When enabled, turns physics collisions back on between objects on the ball's own layer.
 */
using UnityEngine;

public class CollideWithOtherBalls : BallModifier
{
	protected override void EnableModifier ()
	{
		base.EnableModifier();
		Physics2D.IgnoreLayerCollision (this.gameObject.layer, this.gameObject.layer, false);
	}


}
