/// <summary>
/// Allows a shot below speed 5 while the ball is touching something or asleep.
/// </summary>
public class ShootConditionMovingSlowly : ShootCondition
{
	public override bool CanShoot ()
	{
		return ball.rigidbody.velocity.magnitude < 5.0f && (ball.isTouchingSomething || ball.rigidbody.IsSleeping ());
	}
}
