using UnityEngine;

public class TeeDistribution : WorldModifier
{
	/// <summary>
	/// Each value is a fraction, from 0 at the tee box to 1 at the hole.
	/// </summary>
	public float[] approximateTeeLocations; // Percentages up Fairway. 0 is Tee Box, 1 is Hole
}
