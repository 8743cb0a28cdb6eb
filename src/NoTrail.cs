/*
 * Turns the ball's trail on, then clears its old points by zeroing the trail time for one frame
 * and restoring it.
 */
using System.Collections;
using UnityEngine;

public class NoTrail : BallModifier
{
	private TrailRenderer trailRenderer;

	protected override void EnableModifier ()
	{
		trailRenderer = GetComponent<TrailRenderer>();
		trailRenderer.enabled = true;
		this.ResetTrail();
	}

	public void ResetTrail()
	{
		if (this.trailRenderer != null)
		{
			// The coroutine runs on the main camera's MaterialUpdates component.
			Camera.main.GetComponent<MaterialUpdates>().StartCoroutine(ResetTrail(this.trailRenderer));
		}
	}

	private static IEnumerator ResetTrail(TrailRenderer trailRenderer)
	{
		if (!trailRenderer)
		{
			yield break;
		} 
		float oldTime = trailRenderer.time;
		trailRenderer.time = 0f;
		yield return new WaitForEndOfFrame();
		trailRenderer.time = oldTime;
		yield break;
	}
}
