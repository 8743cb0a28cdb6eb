/*
 * Sizes quad r to the main camera's orthographic view. On the first render after each Clear, it
 * makes camera c draw into a new screen-sized, transparent texture that r's material reads as
 * _MaskTex.
 */
using UnityEngine;


public class FogOfWarCamera : MonoBehaviour {

	public RenderTexture renderTexture;
	public Camera c;
	public Renderer r;

	public static FogOfWarCamera instance;

	private bool cleared;
	
	public void Awake() {
		instance = this;
	}

	void OnPostRender() {
		if (!cleared) {
			cleared = true;
			// Copies depth and format from the assigned texture, so one must be set before the
			// first render.
			renderTexture = new RenderTexture(Screen.width,Screen.height,renderTexture.depth, renderTexture.format);

			RenderTexture.active = renderTexture;
			GL.Clear(true, true, Color.clear);

			c.targetTexture = renderTexture;
			r.material.SetTexture("_MaskTex", renderTexture);
		}
	}

	void Start () {
		UpdateSize();
	}

	public void UpdateSize () {

		float aspect = (float)Screen.width/(float)Screen.height;

		// For example, size 5 at 16:9 gives about 17.8 by 10 world units.
		r.transform.localScale = new Vector2(Camera.main.orthographicSize * 2 * aspect, Camera.main.orthographicSize * 2);
		
		Clear();
		Disable();
	}
	public void Clear() {
		cleared = false;
	}

	void OnApplicationQuit() {
		Debug.Log ("quit");
		renderTexture.Release();
	}

	public void Enable() {
		Clear();
		c.enabled = true;
		r.gameObject.SetActive(true);
	}

	public void Disable() {
		Clear();
		c.enabled = false;
		r.gameObject.SetActive(false);
	}

	void Update() {
		r.enabled = (GameController.instance.state == GameController.State.Round || GameController.instance.state == GameController.State.RoundIntro);
	}
}
