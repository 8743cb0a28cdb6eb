/*
 * Ends the match once any enabled player's ball reaches scoreLimit, and SetValue drops any
 * fraction. Players whose playersEnabled flag is false are skipped, however high their score.
 */
using UnityEngine;

public class MatchEndsOnScoreLimit : MatchEndModifier
{
	public float scoreLimit;

	private void Start()
	{
		this.EnableModifier();
	}

	public override void SetValue (float value)
	{
		scoreLimit = (int)value;
	}

	protected override void EnableModifier ()
	{
	}

	public override bool CheckForMatchEnd ()
	{
		for (int i = 0; i < GameController.instance.balls.Length; i++)
		{
			if (GameController.instance.playersEnabled [i] && GameController.instance.balls[i].score >= scoreLimit) {
				return true;
			}
		}
		return false;
	}
}
