/// <summary>
/// Sets both the ball's power-up count and its remaining uses, dropping any fraction.
/// </summary>
public class PowerupCount : BallModifier {
	
	protected override void EnableModifier() {
		base.EnableModifier();
	}

	public override void SetValue(float value) {
		ball.powerupCount = (int)value;
		ball.powerupUsesRemaining = (int)value;
	}
}
