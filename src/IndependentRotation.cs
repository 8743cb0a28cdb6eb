/*
 * Each frame, overwrites the world rotation with fixed Euler angles, so parent rotation has no
 * effect.
 */
using UnityEngine;

public class IndependentRotation : MonoBehaviour {
	public Vector3 rotation;
	void Update () {
		transform.rotation = Quaternion.Euler(rotation);
	}
}
