/*
 * Static helpers for 2D angle and visible-area math.
 */
using UnityEngine;

public static class Utils {

	/// <summary>
	/// Atan2 of v minus w gives radians in (-π, π], which are then scaled to degrees: v (1,1) and w
	/// (0,0) give 45.
	/// </summary>
	public static float DegreeAngleBetweenPoints(Vector2 v, Vector2 w) {
	    return 360 * Mathf.Atan2((v.y - w.y), (v.x - w.x)) / (Mathf.PI * 2);
	}

	/// <summary>
	/// Maps the main camera's bottom-left and top-right viewport corners into world space.
	/// </summary>
	public static Rect ScreenRectInWorldCoords() {
	    Vector2 bl = Camera.main.ViewportToWorldPoint(Vector3.zero);
	    Vector2 tr = Camera.main.ViewportToWorldPoint(Vector3.one);
	    return Rect.MinMaxRect(bl.x, bl.y, tr.x, tr.y);
	}
}
