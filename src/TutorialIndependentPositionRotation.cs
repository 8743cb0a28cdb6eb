/*
 * Detaches from its parent ball at start. Each frame it then sits at the ball's position, lowered
 * by half the ball's collider height, plus the original local offset, without following the ball's
 * rotation.
 */
using UnityEngine;

public class TutorialIndependentPositionRotation : MonoBehaviour {
	private Vector3 offset;
	private BallControl ball;
	void Start () {
		offset = transform.localPosition;
		ball = transform.parent.GetComponent<BallControl>();
		transform.parent = null;
	}

	void LateUpdate () {
		transform.position = ball.transform.position + new Vector3(0f, -ball.collider2D.bounds.extents.y, 0f) + offset;
	}
}
