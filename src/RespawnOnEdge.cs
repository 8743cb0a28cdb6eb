/*
 * When enabled, turns on the RespawnIfOffscreen component, which must exist on the same object.
 */
using UnityEngine;

public class RespawnOnEdge : BallModifier
{
	private RespawnIfOffscreen respawnScript;

	protected override void EnableModifier ()
	{
		base.EnableModifier();
		this.respawnScript = base.GetComponent<RespawnIfOffscreen>();
		this.respawnScript.enabled = true;
	}
}
