/// <summary>
/// Allows a shot while the ball is touching something or asleep.
/// </summary>
public class ShootConditionWhenTouchingSomething : ShootCondition
{
	public override bool CanShoot ()
	{
		return ball.isTouchingSomething || ball.rigidbody.IsSleeping();
	}
}
