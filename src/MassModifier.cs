/*
 * Sets the ball's Rigidbody2D mass when enabled; SetValue changes the mass used at the next
 * enable.
 */
using UnityEngine;

public class MassModifier : BallModifier
{
	public float mass;
	private Rigidbody2D rigidBody;

	protected override void EnableModifier ()
	{
		base.EnableModifier();
		rigidBody = GetComponent<Rigidbody2D>();
		rigidBody.mass = mass;
	}

	public override void SetValue (float value)
	{
		mass = value;
	}
}
