/// <summary>
/// Decodes a value as bit flags: bit 1 sets breakTies and bit 2 sets leaderMustWin, so 3 sets both.
/// </summary>
public class MatchEndFurtherConditions : WorldModifier
{
	public static bool breakTies = false;
	public static bool leaderMustWin;

	public override void SetValue (float value)
	{
		breakTies = !(((int)value & 1) == 0);
		leaderMustWin = !(((int)value & 2) == 0);
	}
}
