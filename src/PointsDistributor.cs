/*
 * Turns a rank list into points: rank i earns pointsPerRank[i], stopping at the first -1.
 * CalculatePoints only records the round's points on each ball, while AwardPoints adds them to the
 * score.
 */
using UnityEngine;

public class PointsDistributor : WorldModifier
{
	public int[] pointsPerRank;

	private void Start () {
	}
	
	private void Update () {
	}

	public override string ToString() {
		string s = string.Empty;
		foreach ( int i in pointsPerRank ) {
			s += i + " ";
		}
		return s;
	}

	public void CalculatePoints( int[] playerRanks ) {

		// Initialise
		for ( int i=0; i<playerRanks.Length; i++ ) {
			// Clears pointsLastRound for as many balls as there are ranks, so unranked players
			// show zero.
			GameController.instance.balls[i].pointsLastRound = 0;
		}

		// Allocate
		for ( int i=0; i<playerRanks.Length; i++ ) {
			if ( playerRanks[i] < 0 ) {
				break;
			}
			// For example, pointsPerRank [3,1,0,0] and ranks [2,0,-1,-1] give ball 2 three points
			// and ball 0 one point.
			GameController.instance.balls[playerRanks[i]].pointsLastRound = pointsPerRank[i];
		}
	}

	public void AwardPoints( int[] playerRanks ) {
		for ( int i=0; i<playerRanks.Length; i++ ) {
			if ( playerRanks[i] < 0 ) {
				break;
			}
			GameController.instance.balls[playerRanks[i]].score += pointsPerRank[i];
		}
	}
}
