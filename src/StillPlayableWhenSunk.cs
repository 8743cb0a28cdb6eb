/*
 * Does only the base sunk bookkeeping and logs a message, leaving shooting allowed.
 */
using UnityEngine;

public class StillPlayableWhenSunk : BallModifierSunkAction
{
	private void Start () {
	}
	
	private void Update () {
	}

	public override void SunkAction( Hole hole ) {
		base.SunkAction( hole );
		Debug.Log( "Ball should still be playable now" );
	}
}
