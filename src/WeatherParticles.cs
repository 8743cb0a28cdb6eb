/*
 * Pools wind particles and switches them on and off. The first turnOn creates the pool and later
 * calls reuse it. Either way, the first numParticles entries are activated and Init is called on
 * each. Particles read speed, direction, curve index and wrap time from the static instance, which
 * Start sets.
 */
using UnityEngine;

public class WeatherParticles : MonoBehaviour {
	public GameObject Particle;
	public int numParticles;
	public float maxXTime; 
	public float speed; 
	public int currentPositionCurve; 
	public static WeatherParticles instance;
	public GameObject[] windParticles;
	public bool windActive;
	public bool windGoingRight;
	public bool windCreated;
	public Sprite[] sprites;

	void Start () {
		instance = this;
	}

	void Update () {

	}
	public void turnOn(float numPart, float s, int c) {
		// The sign is dropped and any fraction truncated: -12.7 gives 12.
		numParticles = (int)Mathf.Abs(numPart);
		if (!windCreated) {
			windParticles = new GameObject[50];
			GenParticles();
		} else {
			EnableParticles();
		}
		windCreated = true;
		windActive = true;
		// Wrap time grows five units per curve index: c = 2 gives 15. A positive speed blows
		// right, and zero or negative blows left.
		maxXTime = (c + 1) * 5;
		speed = s;
		currentPositionCurve = c;
		if (speed > 0)
			windGoingRight = true;
		else
			windGoingRight = false;
	}


	void GenParticles() {
		if (!windCreated) {
			for (int x = 0; x < 48; x++) {
				windParticles[x] = (GameObject)Instantiate(Particle, transform.position, transform.rotation);
				windParticles[x].transform.SetParent(transform);
				float scaleRan = Random.Range(0.25f, 1.25f);
				windParticles[x].transform.localScale = new Vector2(scaleRan, scaleRan);
				windParticles[x].SetActive(false);
				// The int overload yields 1000 or 1001.
				windParticles[x].GetComponent<SpriteRenderer>().sortingOrder = Random.Range(1000, 1002);
			}
		}
		windCreated = true;
		windActive = true;
		EnableParticles();
	}

	public void EnableParticles() {
		for (int x = 0; x < numParticles; x++) {
			windParticles[x].SetActive(true);
			windParticles[x].GetComponent<WeatherParticleScript>().Init();
			// This spawn position lasts only until the particle's next Update sets it from its
			// curves.
			windParticles[x].transform.position = transform.position;
		}
		windActive = true;
	}


	public void DeleteParticles() {
		for (int x = 0; x < numParticles; x++) {
			windParticles[x].SetActive(false);
		}
		windActive = false;
	}
}
