/*
 * When enabled, sets the x component of global 2D gravity to the wind value and keeps y.
 */
using UnityEngine;

public class WindController : WorldModifier {

	public float windValue;

	protected override void EnableModifier() {
		Vector2 newV = Physics2D.gravity;
		newV.x = windValue;
		Physics2D.gravity = newV;
	}
}
