/// <summary>
/// Copies a setting's value into the ball's power-up cooldown time, in seconds.
/// </summary>
public class PowerupCooldown : BallModifier {
	
	protected override void EnableModifier() {
		base.EnableModifier();
	}
	
	public override void SetValue(float value) {
		ball.powerupCooldownTime = value;
	}
}
