/*
 * Ends the round once the number of sunk balls equals numPlayers; done makes EndRound run only
 * once per enable.
 */
using UnityEngine;

public class RoundEndsOnAllBallsSunk : WorldModifier
{
    private bool done;

    /// <summary>
    /// Start also resets done, so the check works from the first frame.
    /// </summary>
    private void Start() {
        EnableModifier();
    }

    protected override void EnableModifier() {
		done = false;
    }

    private void FixedUpdate() {
        if ( !done && HoleController.instance.sunkBalls.Count == GameController.instance.numPlayers ) {
		    GameController.instance.EndRound();
			done = true;
        }
    }
}
