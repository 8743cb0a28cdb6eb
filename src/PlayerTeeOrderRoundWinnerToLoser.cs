/*
 * Tees players in round ranking order. It uses ScoreController's ranking array itself, so packing
 * reorders that array too.
 */
using UnityEngine;

public class PlayerTeeOrderRoundWinnerToLoser : PlayerTeeOrder
{
	public override void CalculateTeeOrder() {
		playerToTee = ScoreController.instance.ranking;
		RemoveInactiveBalls();
	}
}
