/*
 * After the base sunk bookkeeping, stops the ball from taking further shots.
 */
using UnityEngine;

public class DisableWhenSunk : BallModifierSunkAction
{
	private void Start () {
	}
	
	private void Update () {
	}

	public override void SunkAction( Hole hole ) {
		base.SunkAction ( hole );
		ball.shootingAllowed = false;
	}
}
