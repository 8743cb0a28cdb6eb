/*
 * At start, applies the sorting order, and the sorting layer unless its name is empty, to the
 * assigned renderer.
 */
using UnityEngine;

public class SetRenderOrderSpecificRenderer : MonoBehaviour {
	public int sortingOrder;

	public Renderer renderer;

	public string sortingLayerName = string.Empty;

	void Start () {
		if (sortingLayerName != string.Empty) renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder;
	}
}
