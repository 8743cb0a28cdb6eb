using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Results from this modifier go into ranking; -1 in a slot means the slot is unfilled.
/// </summary>
public class PlayerRanker : WorldModifier
{
	public enum RankingType {
		LeastShotsTakenToSink,
		LeastTimeTakenToSink,
		ShortestDistanceToHole,
		ShortestDistanceTravelled,
		LongestDistanceTravelled,
		LowestScore,
	};
	/// <summary>
	/// Ranking criteria in priority order. Later entries break ties left by earlier ones.
	/// </summary>
	public RankingType[] rankingPriority;

	public int[] ranking = new int[4];	// This Is Where Results Go

    /// <summary>
    /// Indexed in the same order as RankingType, so the two must stay in step.
    /// </summary>
    private string[] headings = new string[] { "Least Shots", "Quickest Time", "Closest to Hole", "Shortest Journey", "Longest Journey", "Lowest Total" };

    public string[] headingOrder = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public string[][] stats = new string[4][];
    public bool[][] show = new bool[4][];

    protected override void EnableModifier() {
		Reset();
    }

    public void Reset() {
		for ( int i=0; i<4; i++ ) {
			ranking[i]=-1;
		}
	}

	/// <summary>
	/// Ranks the enabled players by rankingPriority, each criterion breaking the ties left by the
	/// ones before it, then by player number. Fills the scoreboard's columns, one per criterion.
	/// </summary>
	public void CalcRanks() {
		Reset();
		BallControl[] balls = GameController.instance.balls;

		List<int> players = new List<int>();
		for ( int i=0; i<balls.Length; i++ ) {
			if ( GameController.instance.playersEnabled[i] ) {
				players.Add( i );
			}
		}
		IOrderedEnumerable<int> ordered = players.OrderBy( p => 0 );
		foreach ( RankingType type in rankingPriority ) {
			RankingType criterion = type;
			ordered = ordered.ThenBy( p => Value( balls[p], criterion ) );
		}
		players = ordered.ThenBy( p => p ).ToList();
		for ( int i=0; i<players.Count && i<ranking.Length; i++ ) {
			ranking[i] = players[i];
		}

		for ( int c=0; c<headingOrder.Length; c++ ) {
			headingOrder[c] = c < rankingPriority.Length ? headings[(int)rankingPriority[c]] : string.Empty;
		}
		for ( int p=0; p<4; p++ ) {
			stats[p] = new string[headingOrder.Length];
			show[p] = new bool[headingOrder.Length];
			for ( int c=0; c<headingOrder.Length; c++ ) {
				bool used = c < rankingPriority.Length && p < balls.Length;
				stats[p][c] = used ? Format( balls[p], rankingPriority[c] ) : string.Empty;
				// A column decides a player's place when the player ties with another on every
				// column before it.
				show[p][c] = used && players.Contains( p ) && ( c == 0 || players.Exists( q => q != p && TiedBefore( balls[p], balls[q], c ) ) );
			}
		}
	}

	private bool TiedBefore( BallControl a, BallControl b, int column ) {
		for ( int c=0; c<column; c++ ) {
			if ( Value( a, rankingPriority[c] ) != Value( b, rankingPriority[c] ) ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Lower is better. A ball not sunk is last on shots, time and shortest journey.
	/// </summary>
	private float Value( BallControl ball, RankingType type ) {
		switch ( type ) {
			case RankingType.LeastShotsTakenToSink: return ball.stats.sunk ? ball.stats.sunkShots : float.MaxValue;
			case RankingType.LeastTimeTakenToSink: return ball.stats.sunk ? ball.stats.sunkTime : float.MaxValue;
			case RankingType.ShortestDistanceToHole: return ball.stats.distanceToHole;
			case RankingType.ShortestDistanceTravelled: return ball.stats.sunk ? ball.stats.sunkDistanceTravelled : float.MaxValue;
			case RankingType.LongestDistanceTravelled: return -ball.stats.sunkDistanceTravelled;
			default: return ball.score;
		}
	}

	/// <summary>
	/// Formatted as GameController's scoreboard placeholders show the same stats.
	/// </summary>
	private string Format( BallControl ball, RankingType type ) {
		switch ( type ) {
			case RankingType.LeastShotsTakenToSink: return ball.stats.sunk ? "" + ball.stats.sunkShots : "-";
			case RankingType.LeastTimeTakenToSink: return ball.stats.sunk ? ball.stats.sunkTime.ToString( "F" ) + "s" : "-";
			case RankingType.ShortestDistanceToHole: return ball.stats.distanceToHole + "m";
			case RankingType.ShortestDistanceTravelled:
			case RankingType.LongestDistanceTravelled: return ball.stats.sunkDistanceTravelled + "m";
			default: return "" + ball.score;
		}
	}

	public override string ToString() {
		string s = string.Empty;
		foreach ( RankingType r in rankingPriority ) {
			s += r.ToString() + " ";
		}
		return s;
	}
}
