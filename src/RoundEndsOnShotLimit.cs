/*
 * Stops each enabled player from shooting once their shots reach shotLimit, and ends the round
 * when no enabled ball is still in play. It also warns a player, once per shot, when one to three
 * shots remain.
 */
using UnityEngine;

public class RoundEndsOnShotLimit : WorldModifier
{
	public int shotLimit;

	private bool done;
	/// <summary>
	/// The shot count at each player's last warning; the starting value of -1 lets the first
	/// warning fire.
	/// </summary>
	private int[] shotsTaken;

	private void Start() {
		EnableModifier();
	}
	
	protected override void EnableModifier() {
		done = false;
		shotsTaken = new int[4];
		for ( int i=0; i<shotsTaken.Length; i++ ) {
			shotsTaken[i] = -1;
		}
	}
	
	public override void SetValue (float value) {
		shotLimit = (int)value;
	}
	
	private void FixedUpdate() {
		// This local shadows the field. It starts true and is cleared by any enabled ball that is
		// still moving with no shots left, or that has shots left while its sunkShots still equals
		// int.MaxValue. With no enabled players it stays true.
		bool done = true;
		BallControl[] balls = GameController.instance.balls;
        for ( int i=0; i<balls.Length; i++ ) {
            if ( GameController.instance.playersEnabled[i] ) {
                int shotsRemaining = shotLimit - balls[i].numShots;
                if ( shotsRemaining <= 0 ) {
                    balls[i].shootingAllowed = false;
                    if ( balls[i].IsBallMoving() ) {
                        done = false;   // Actually, not done
                    }
                }
                else if ( balls[i].stats.sunkShots == int.MaxValue ) {
                    done = false;
                }

                // With a limit of 5, a ball at rest after shot 2 gets popup 3, and after shot 3 it
                // gets popup 2.
                if ( shotsRemaining >= 1 && shotsRemaining <= 3 && shotsTaken[i] < balls[i].numShots && !balls[i].IsBallMoving() && !balls[i].stats.sunk ) {
                    shotsTaken[i] = balls[i].numShots;
                    Notifications.instance.PlayerPopup( balls[i], "You are Running Out of Shots!", shotsRemaining.ToString() );
                }
            }
		}
		// The field makes EndRound run once per enable.
		if ( !this.done && done ) {
			this.done = true;
			GameController.instance.EndRound();
		}
	}
}
