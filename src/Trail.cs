/*
 * Ball modifier that turns on the trail renderer, then uses a coroutine run on the main camera's
 * MaterialUpdates to clear the trail for a frame before restoring trailLengthInSeconds and the
 * widths.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TrailRenderer))]
public class Trail : BallModifier {

	TrailRenderer trailRenderer;

	public float trailLengthInSeconds = 10;

	protected override void EnableModifier () {
		trailRenderer = GetComponent<TrailRenderer>();
		trailRenderer.enabled = true;
		ResetTrail();
	}

	public void Update(){

	}

	public override void SetValue(float value) {

		trailLengthInSeconds = value;

	}

	public void ResetTrail() {
		if (trailRenderer != null) {
			Camera.main.GetComponent<MaterialUpdates>().StartCoroutine(ResetTrail(trailRenderer));
		}
	}

	IEnumerator ResetTrail(TrailRenderer trailRenderer) {
		if (!trailRenderer) yield break;
		
		float oldTime = trailRenderer.time;
		// Zero time drops existing points for one frame, so no line joins the old position to the
		// new.
		trailRenderer.time = 0;
		yield return new WaitForEndOfFrame();
		trailRenderer.time = oldTime;
		trailRenderer.time = trailLengthInSeconds;

		trailRenderer.endWidth = ball.collider2D.bounds.extents.x * 1.5f;
		trailRenderer.startWidth = ball.collider2D.bounds.extents.x * 1.5f;
	}
}
