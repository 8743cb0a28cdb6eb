/*
 * Adds no members, so it behaves exactly like a plain WorldModifier.
 */
using UnityEngine;

public class NoScreenHazard : WorldModifier
{
}
