/*
 * Shoots the ball on its own when the player waits too long. During a round, while the ball is
 * unsunk or still playable when sunk, a timer counts down from timeInterval. Once the timer runs
 * out, the ball is shot a single time. The timer restarts when the ball next becomes Idle, and on
 * the round scores screen.
 */
using UnityEngine;

public class ForceFireModifier : BallModifier
{
	public float timeInterval = 3;
	private float timeLeft;
	private bool fired;
	private BallControl.State previousState;

	protected override void EnableModifier ()
	{
		this.ResetTimer();
	}

	public override void Init ()
	{
		base.Init();
		this.ResetTimer();
	}

	private void Update()
	{
		if (GameController.instance.state == GameController.State.Round && (!this.ball.stats.sunk || this.ball.sunkAction is StillPlayableWhenSunk)) {
			this.timeLeft -= Time.deltaTime;
			if (this.ShouldShoot()) {
				this.Shoot();
			}
			if (this.ShouldResetTimer()) {
				this.ResetTimer();
			}
			this.previousState = this.ball.state;
		} else if (GameController.instance.state == GameController.State.RoundScores) {
			this.ResetTimer();
		}
	}

	private bool ShouldShoot()
	{
		return this.timeLeft < 0f && !this.fired && this.ball.shootingAllowed;
	}

	private void Shoot()
	{
		// Power below 0.05 shoots with 1 instead of the current power.
		if (this.ball.power < 0.05f)
		{
			this.ball.Shoot(1f);
		}
		else
		{
			this.ball.Shoot();
		}
		this.fired = true;
	}

	private void ResetTimer()
	{
		this.timeLeft = this.timeInterval;
		this.fired = false;
	}

	private bool ShouldResetTimer()
	{
		// Comparing with the previous frame's state means the reset happens only on the frame the
		// ball turns Idle.
		return this.timeLeft < 0f && this.fired && (this.ball.state == BallControl.State.Idle && this.previousState != BallControl.State.Idle);
	}

	public override void SetValue (float value)
	{
		this.timeInterval = value;
	}
}
