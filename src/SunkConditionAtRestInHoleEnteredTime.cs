/*
 * Counts a ball as sunk once it stops in the hole, but records the time it entered.
 */
using UnityEngine;

public class SunkConditionAtRestInHoleEnteredTime : BallModifierSunkCondition
{
	public override bool SunkCondition() {
		return !ball.IsBallMoving();
	}
	
	public override float SunkTime () {
		return ball.enteredHoleTime;
	}
}
