/*
 * Base for world modifiers that report whether the match should end.
 */
using UnityEngine;

public abstract class MatchEndModifier : WorldModifier
{	
	public abstract bool CheckForMatchEnd();

}
