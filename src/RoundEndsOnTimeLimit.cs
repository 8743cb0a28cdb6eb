/*
 * Counts timeLimit down from the round start, showing a popup and a beep each time the rounded
 * remaining seconds drop from 10 downward, and ends the round once the count falls below zero.
 */
using UnityEngine;

public class RoundEndsOnTimeLimit : WorldModifier
{
	public float timeLimit;

    private int lastCount;
    private bool done;

	private void Start() {
		EnableModifier();
	}

	public override void SetValue (float value) {
		// Fractions are dropped; for example, 90.5 becomes 90.
		timeLimit = (int)value;
	}

    protected override void EnableModifier() {
        done = false;
        // Starting at 11 means nothing is shown until the count reaches 10.
        lastCount = 11;
    }

    private void FixedUpdate() {
        if ( done || GameController.instance.state != GameController.State.Round ) {
            return;
        }
        // For example, with a limit of 60 and 50.4 s since the round start, round(9.6) = 10, so
        // "10" is shown once.
        int count = Mathf.RoundToInt( GameController.instance.roundStartTime + timeLimit - Time.timeSinceLevelLoad );
        if ( count < lastCount ) {
            lastCount = count;
            if ( count >= 0 ) {
                Notifications.instance.GlobalPopup( "Time is Running Out!", count.ToString() );
            }
            // The beep also plays for -1, on the frame the round ends.
            AudioManager.instance.PlayEndBeep( count );
        }
        if ( count < 0 ) {
            GameController.instance.EndRound();
            done = true;
        }
    }
}
