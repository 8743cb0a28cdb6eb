/*
 * At start, copies the configured sorting order onto this object's renderer.
 */
using UnityEngine;

public class SetRenderOrder : MonoBehaviour {
	public int sortingOrder;

	void Start () {
		Renderer rend;
		rend = GetComponent<Renderer>();
		rend.sortingOrder = sortingOrder;
	}

	void Update () {

	}
}
