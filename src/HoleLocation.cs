/*
 * A world modifier holding a hole minimum and maximum, with no behavior of its own.
 */
using UnityEngine;

public class HoleLocation : WorldModifier
{
	public float holeMinimum;
	public float holeMaximum;
}
