/*
 * Ends the match once the game's round count reaches roundLimit; SetValue drops any fraction, so
 * 4.7 gives a limit of 4.
 */
using UnityEngine;

public class MatchEndsOnRoundLimit : MatchEndModifier
{
	public float roundLimit;

	private void Start()
	{
		this.EnableModifier();
	}

	public override void SetValue (float value)
	{
		roundLimit = (int)value;
	}

	protected override void EnableModifier ()
	{
	}

	public override bool CheckForMatchEnd ()
	{
		return GameController.instance.round >= roundLimit;
	}
}
