/*
 * Tees players in the reverse of the round ranking.
 */
using UnityEngine;

public class PlayerTeeOrderRoundLoserToWinner : PlayerTeeOrder
{
	public override void CalculateTeeOrder() {
		playerToTee = new int[GameController.instance.balls.Length];
		// The first numPlayers ranking entries are reversed and the rest are copied in place; for
		// example, two players with ranking [3,1,-1,-1] give [1,3,-1,-1].
		for ( int i=0; i<GameController.instance.numPlayers; i++ ) {
			playerToTee[i] = ScoreController.instance.ranking[GameController.instance.numPlayers-1-i];
		}
		for ( int i=GameController.instance.numPlayers; i<playerToTee.Length; i++ ) {
			playerToTee[i] = ScoreController.instance.ranking[i];
		}
		RemoveInactiveBalls();
	}
}
