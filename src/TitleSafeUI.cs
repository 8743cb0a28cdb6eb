/*
 * Lets the player adjust an even inset around the camera viewport on Ouya, then hands over to the
 * main menu. Awake restores the saved inset. While the game is in the TitleSafe state, Update
 * grows or shrinks the inset by one step for each frame a d-pad flag is set, and saves each
 * change. End hides this screen and shows the menu. On other platforms the first Update calls End,
 * which deactivates this object so Update stops.
 */
using UnityEngine;

public class TitleSafeUI : MonoBehaviour {

	private const string KEY = "TitleSafeValue";

	public Controller controller;

	public Camera camera;
	public Camera backgroundCamera;
	public Camera fogCamera;

	public Canvas mainMenuCanvas;

	public GameObject logo;

	private float interval = .005f;
	private float max = .15f;
	private float min;
	private float sizeMin = .7f;

	public Rect rect;

	public static TitleSafeUI instance;

	void Awake () {
		instance = this;

		rect = camera.rect;

		float value = PlayerPrefs.GetFloat(KEY, 0f);

		// One saved value is the inset on every side: 0.05 gives Rect(0.05, 0.05, 0.9, 0.9), and
		// no saved value gives the full viewport.
		rect = new Rect(value, value, 1f - value * 2f, 1f - value * 2f);

		camera.rect = rect;

	}

	void End() {
		
		gameObject.SetActive(false);

		GameController.instance.state = GameController.State.Menu;
		mainMenuCanvas.gameObject.SetActive(true);
		logo.SetActive(true);

		camera.backgroundColor = Color.clear;
		camera.clearFlags = CameraClearFlags.Nothing;

	}

	void Update () {

		if (PlatformSpecificDefinitions.platform == Platform.Ouya)  {

			if (GameController.instance.state == GameController.State.TitleSafe) {


				camera.clearFlags = CameraClearFlags.SolidColor;
				camera.backgroundColor = Color.black;

				if (controller.x || Input.GetKeyUp(KeyCode.X)) End();

				if (controller.dpad_up || controller.dpad_left) {
					rect.x += interval;
					rect.y += interval;
					rect.width -= interval * 2f;
					rect.height -= interval * 2f;

					Save();
				}
				if (controller.dpad_down || controller.dpad_right) {
					rect.x -= interval;
					rect.y -= interval;
					rect.width += interval * 2f;
					rect.height += interval * 2f;

					Save();
				}

			}

		} else {

			End();

		}

	}

	/// <summary>
	/// The clamps on x (0 to .15) and size (.7 to 1) match each other, so storing only x is enough
	/// for Awake to rebuild the rect.
	/// </summary>
	void Save() {

		rect.x = Mathf.Clamp(rect.x, min, max);
		rect.y = Mathf.Clamp(rect.y, min, max);

		rect.width = Mathf.Clamp(rect.width, sizeMin, 1f);
		rect.height = Mathf.Clamp(rect.height, sizeMin, 1f);

		camera.rect = rect;

		PlayerPrefs.SetFloat(KEY, rect.x);
		
	}

}
