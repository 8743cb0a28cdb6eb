/*
 * Records a ball's sunk stats and raises hole-in-one and last-chance popups when the ball is sunk;
 * subclasses call this base and then add their own reaction. The sunk time comes from the ball's
 * sunk condition, so it depends on which condition modifier the ball uses.
 */
using UnityEngine;

public abstract class BallModifierSunkAction : BallModifier
{
	private void Start () {
	}
	
	private void Update () {
	}

	public virtual void SunkAction( Hole hole ) {

		ball.stats.sunkTime = ball.sunkCondition.SunkTime();
		ball.stats.sunkShots = ball.numShots;
		ball.stats.sunkDistanceTravelled = ball.distanceTravelled;

		// Hole-In-One Stuff

		if ( ball.stats.sunkShots == 1 ) {
			// The streak counts consecutive holes sunk in one shot; from the second in a row the
			// popup shows the count, e.g. a third straight ace shows 3.
			ball.holeInOneStreak++;
			if ( ball.holeInOneStreak > 1 ) {
                Notifications.instance.PlayerPopup( ball, "Hole-in-One Streak!", ball.holeInOneStreak.ToString() );
            }
            else {
                Notifications.instance.PlayerPopup( ball, "Hole-in-One!", string.Empty );
            }
		}
		else {
			// Any sink that takes more than one shot resets the streak.
			ball.holeInOneStreak = 0;
		}

		// Last Chance

		if ( ball.stats.sunkShots == WorldModifiersList.instance.GetComponent<RoundEndsOnShotLimit>().shotLimit ) {
            // Shown when the ball sinks on exactly the RoundEndsOnShotLimit limit, e.g. a limit of
            // 5 and sunk with the fifth shot.
            Notifications.instance.PlayerPopup( ball, "Last Chance Success!", string.Empty );
		}
	}
}
