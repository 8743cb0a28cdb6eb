/*
 * A contract for ball modifiers that decide whether a ball in the hole counts as sunk and what
 * sunk time is recorded.
 */
using UnityEngine;

public abstract class BallModifierSunkCondition : BallModifier
{
	public abstract bool SunkCondition();
	public abstract float SunkTime();
}
