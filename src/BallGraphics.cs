/*
 * At start, tints the material of every listed renderer with the configured color.
 */
using UnityEngine;

public class BallGraphics : MonoBehaviour {
	public Color color;
	public Renderer[] renderers;
	void Start () {
		for (int i = 0; i < renderers.Length; i ++) {
			renderers[i].material.color = color;
		}
	}
}
