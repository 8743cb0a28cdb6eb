/// <summary>
/// Allows a shot while the ball is asleep or nearly still, under speed 0.01.
/// </summary>
public class ShootConditionSleeping : ShootCondition
{
	public override bool CanShoot ()
	{
		return ball.rigidbody.IsSleeping () || ball.rigidbody.velocity.magnitude < 0.01f;
	}
}
