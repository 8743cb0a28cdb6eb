/*
 * Starts from player order, makes 20 random swaps of two slots (which may be the same slot) and
 * then packs enabled players to the front.
 */
using UnityEngine;

public class PlayerTeeOrderRandom : PlayerTeeOrder
{
	public override void CalculateTeeOrder() {
		playerToTee = new int[4] { 0, 1, 2, 3 };
		for ( int i=0; i<20; i++ ) {
			int a = Random.Range( 0, 4 );
			int b = Random.Range( 0, 4 );
			int temp = playerToTee[a];
			playerToTee[a] = playerToTee[b];
			playerToTee[b] = temp;
		}
		RemoveInactiveBalls();
	}
}
