/*
 * Tees players in the order given by Scoreboard's total-score ranks, then packs enabled players
 * forward.
 */
using UnityEngine;

public class PlayerTeeOrderWinningToLosing : PlayerTeeOrder
{
	public override void CalculateTeeOrder() {
		playerToTee = Scoreboard.instance.GetTotalScoreRanks();
		RemoveInactiveBalls();
	}
}
