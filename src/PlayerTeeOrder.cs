/*
 * A base for tee-order strategies: each subclass fills playerToTee in CalculateTeeOrder and then
 * calls RemoveInactiveBalls to pack enabled players to the front.
 */
using UnityEngine;

public abstract class PlayerTeeOrder : WorldModifier
{
	/// <summary>
	/// playerToTee[tee] is the player number on that tee; -1 marks an empty slot.
	/// </summary>
	public int[] playerToTee;

	public void RemoveInactiveBalls() {
		for ( int tee=0; tee<playerToTee.Length; tee++ ) {
			if ( playerToTee[tee] < 0 || !GameController.instance.playersEnabled[playerToTee[tee]] ) {
				int lastEnabledTee = tee+1;
				// Finds the first later slot holding an enabled player and swaps it in, which
				// keeps enabled players in order. For example, [-1,2,-1,0] with players 0 and 2
				// enabled becomes [2,-1,-1,0] and then [2,0,-1,-1].
				for ( ; lastEnabledTee<playerToTee.Length && (playerToTee[lastEnabledTee] < 0 || !GameController.instance.playersEnabled[playerToTee[lastEnabledTee]] ); lastEnabledTee++ ) {}
				if ( lastEnabledTee < playerToTee.Length ) {
					int temp = playerToTee[tee];
					playerToTee[tee] = playerToTee[lastEnabledTee];
					playerToTee[lastEnabledTee] = temp;
				}
			}
		}
	}

	public override string ToString() {
		string s = string.Empty;
		for ( int i=0; i<playerToTee.Length; i++ ) {
			s += playerToTee[i] + " ";
		}
		return s;
	}

	public abstract void CalculateTeeOrder();
}
