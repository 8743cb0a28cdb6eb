/*
 * Sets the ball's retee count from a setting value, dropping any fraction.
 */
using UnityEngine;

public class ReteeCount : BallModifier
{
	protected override void EnableModifier ()
	{
		base.EnableModifier();
	}

	public override void SetValue (float value)
	{
		ball.reteeCount = (int)value;	
	}
}
