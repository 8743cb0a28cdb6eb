/*
 * Counts a ball as sunk as soon as it enters the hole, recording that time.
 */
using UnityEngine;

public class SunkConditionEnteredHole : BallModifierSunkCondition
{
	public override bool SunkCondition () {
		return true;
	}
	
	public override float SunkTime() {
		return ball.enteredHoleTime;
	}
}
