/*
 * When enabled, sets the ball's control style to the configured one.
 */
using UnityEngine;

public class ControlsModifier : BallModifier
{
	public BallControl.ControlStyle controlStyle;

	protected override void EnableModifier ()
	{
		base.EnableModifier();
		ball.controlStyle = controlStyle;
	}
}
