/*
 * Starts a countdown once any ball is sunk and ends the round when it runs out, warning every
 * enabled player who has not sunk yet each second. The countdown stops without ending the round if
 * the game leaves the round state in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RoundEndsOnFirstBallSunkPlusTime : WorldModifier
{
	/// <summary>
	/// Truncated to whole seconds; for example, 5.7 gives 5.
	/// </summary>
	public float delay = 5;

	private bool done;
	
	private void Start() {
		EnableModifier();
	}
	
	protected override void EnableModifier() {
		done = false;
	}
	
	private void FixedUpdate() {
		if ( !done && HoleController.instance.sunkBalls.Count > 0 ) {
			// Set before the coroutine starts, so only one countdown runs.
			done = true;
			StartCoroutine( EndRoundIn( (int)delay ) );
		}
	}

    IEnumerator EndRoundIn( int seconds ) {
        // With a delay of 3, players see 3, 2 and 1 one second apart, then 0, and the round ends
        // about three seconds after the first sink; a delay below 1 ends it at once.
        while ( seconds > 0 ) {
            for ( int i=0; i<GameController.instance.balls.Length; i++ ) {
                if ( !GameController.instance.playersEnabled[i] || GameController.instance.balls[i].stats.sunk ) {
                    continue;
                }
                Notifications.instance.PlayerPopup(  GameController.instance.balls[i], "Hurry Up!", seconds.ToString() );
            }
            yield return new WaitForSeconds( 1 );
            // Checked after each wait, so a round already ended elsewhere is not ended again.
            if ( GameController.instance.state != GameController.State.Round ) {
                yield break;
            }
            seconds--;
        }
        if ( GameController.instance.state != GameController.State.Round ) {
            yield break;
        }
        for ( int i=0; i<GameController.instance.balls.Length; i++ ) {
            if ( !GameController.instance.playersEnabled[i] || GameController.instance.balls[i].stats.sunk ) {
                continue;
            }
            Notifications.instance.PlayerPopup(  GameController.instance.balls[i], "Hurry Up!", "0" );
        }
        GameController.instance.EndRound();
    }
}
