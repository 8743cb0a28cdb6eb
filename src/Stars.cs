/*
 * Spawns two star particle systems at parentPos, rotated to face opposite ways and pushed out past
 * the left and right screen edges at the bottom, then lets callers set their emission to 10 or 0.
 */
using UnityEngine;

public class Stars : MonoBehaviour {

	public GameObject stars;

	public static Stars instance;
	public Vector3 parentPos;
	float h, w;

	GameObject[] spawner = new GameObject[2];
	ParticleSystem[] mainEmitter = new ParticleSystem[2];

	void Awake() {
		instance = this;
	}

	public void Init() {
		float h = Camera.main.orthographicSize * 2;
		float w = Camera.main.aspect * h;

		for (int i = 0; i < 2; i++) {
			// Emitters are spawned only while HoleController's system is off.
			if(!HoleController.instance.systemOn){

				spawner[i] = Instantiate(stars) as GameObject;
				mainEmitter[i] = spawner[i].GetComponentInChildren<ParticleSystem>();
				mainEmitter[i].emissionRate = 10;

				mainEmitter[i].transform.position = parentPos;
			}
		}
		mainEmitter[0].transform.Rotate(-60, 90, -90);
		mainEmitter[1].transform.Rotate(-60, -90, -90);

		// Offsets are half a screen plus 20 units sideways and half a screen down.
		mainEmitter[0].transform.localPosition += new Vector3(-20 - w/2, h/-2, 0);
		mainEmitter[1].transform.localPosition += new Vector3(20 + w/2, h/-2, 0);

		turnOn();
	}

	public void turnOn() {
		for (int i = 0; i < 2; i++) {
			mainEmitter[i].emissionRate = 10;
		}
	}

	public void turnOff() {
		for (int i = 0; i < 2; i++) {
			mainEmitter[i].emissionRate = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
