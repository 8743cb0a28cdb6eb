/*
 * Counts a ball in the hole as sunk once it stops moving, recording the time of that check.
 */
using UnityEngine;

public class SunkConditionAtRestInHole : BallModifierSunkCondition
{
	public override bool SunkCondition() {
		return !ball.IsBallMoving();
	}
	
	public override float SunkTime() {
		return Time.timeSinceLevelLoad;
	}
}
