/*
 * Ends the round in the first physics step after any ball is sunk, calling EndRound once per
 * enable.
 */
using UnityEngine;

public class RoundEndsOnFirstBallSunk : WorldModifier
{
	private bool done;

	private void Start() {
		EnableModifier();
	}

	protected override void EnableModifier() {
		done = false;
	}

	private void FixedUpdate() {
		if ( !done && HoleController.instance.sunkBalls.Count > 0 ) {
			GameController.instance.EndRound();
			done = true;
		}
	}
}
