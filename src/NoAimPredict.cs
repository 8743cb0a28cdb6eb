/*
 * Hides the aim line by clearing the LineRenderer's vertices and disabling it.
 */
using UnityEngine;

public class NoAimPredict : BallModifier {

	protected override void EnableModifier () {
		base.EnableModifier ();

		LineRenderer line = GetComponent<LineRenderer> ();
		line.SetVertexCount (0);
		line.enabled = false;
	}


}
