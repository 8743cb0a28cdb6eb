/// <summary>
/// Allows a shot after a bounce during this shot, while touching something, or while asleep.
/// </summary>
public class ShootConditionAfterBounce : ShootCondition
{
	public override bool CanShoot ()
	{
		return ball.bouncesThisShot > 0 || ball.isTouchingSomething || ball.rigidbody.IsSleeping ();
	}
}
