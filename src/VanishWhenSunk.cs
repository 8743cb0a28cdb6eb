/*
 * After the base sunk bookkeeping, stops shooting and deactivates the ball's whole GameObject.
 */
using UnityEngine;

public class VanishWhenSunk : BallModifierSunkAction
{	
	private void Start () {
	}
	
	private void Update () {
	}

	public override void SunkAction( Hole hole ) {
		base.SunkAction( hole );
		Debug.Log( "Ball should vanish now" );
		ball.shootingAllowed = false;
		ball.gameObject.SetActive( false );
	}
}
