using UnityEngine;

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
	/// Ranking criteria in priority order. Later entries presumably break ties left by earlier
	/// ones.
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

	public override string ToString() {
		string s = string.Empty;
		foreach ( RankingType r in rankingPriority ) {
			s += r.ToString() + " ";
		}
		return s;
	}
}
