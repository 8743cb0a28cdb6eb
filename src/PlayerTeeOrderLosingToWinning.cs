/*
 * Tees players in the reverse of the total-score ranking before packing enabled players forward.
 */
using UnityEngine;

public class PlayerTeeOrderLosingToWinning : PlayerTeeOrder
{
	public override void CalculateTeeOrder() {
		playerToTee = Scoreboard.instance.GetTotalScoreRanks();	
		// Reverses only the first numPlayers entries; with three players, [a,b,c,d] becomes
		// [c,b,a,d].
		for ( int i=0; i<GameController.instance.numPlayers/2; i++ ) {
			int temp = playerToTee[i];
			playerToTee[i] = playerToTee[GameController.instance.numPlayers-i-1];
			playerToTee[GameController.instance.numPlayers-i-1] = temp;
		}
		RemoveInactiveBalls();
	}
}
