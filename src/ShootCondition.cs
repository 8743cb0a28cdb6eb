/*
 * Base for ball modifiers that decide, through CanShoot, whether the ball may shoot.
 */
using UnityEngine;

public abstract class ShootCondition : BallModifier
{
	public abstract bool CanShoot ();

	protected override void EnableModifier ()
	{
		base.EnableModifier();
	}
}
