/*
 * Waits lifeTime seconds, fades the sprite to transparent over two seconds, then destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class FadeAfterTime : MonoBehaviour {

	public float lifeTime = 5;

	SpriteRenderer renderer;

	void Start () {
		renderer = GetComponent<SpriteRenderer>();
		StartCoroutine(WaitThenFade());
	}

	IEnumerator WaitThenFade () {

		yield return new WaitForSeconds(lifeTime);

		gameObject.layer = 15;

		float time = Time.timeSinceLevelLoad;
		Color beforeColor = renderer.color;
		while (Time.timeSinceLevelLoad - time < 2) {
			// The fraction runs from 0 to 1, so one second in gives 0.5, halfway to clear.
			renderer.color = Color.Lerp(beforeColor, new Color(0,0,0,0), (Time.timeSinceLevelLoad - time) / 2);
			yield return new WaitForEndOfFrame();
		}
		Destroy (gameObject);
	}
}
