/*
 * Tees enabled players in player-number order; for example, players 1 and 3 give [1, 3, -1, -1].
 */
using UnityEngine;

public class PlayerTeeOrderControllerOrder : PlayerTeeOrder
{
	public override void CalculateTeeOrder() {
		playerToTee = new int[4] { -1, -1, -1, -1 }; // Initialise This Array
		int onTee = 0;
		for ( int i=0; i<playerToTee.Length; i++ ) {
			if ( GameController.instance.playersEnabled[i] ) {
				playerToTee[onTee++] = i;
			}
		}
		RemoveInactiveBalls();
	}
}
