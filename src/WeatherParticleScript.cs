/*
 * Moves one wind particle along a horizontal curve and a vertical curve, spinning it as it goes.
 * Init runs from Start and again whenever the spawner re-enables the particle. It copies speed,
 * direction, curve index and wrap time from the WeatherParticles instance, then randomizes start
 * times and speeds. Each Update first re-rolls speeds or respawns when thresholds are crossed,
 * then advances x time in the wind direction and y time forward, and places the particle from both
 * curves.
 */
using UnityEngine;

public class WeatherParticleScript : MonoBehaviour {
	/// <summary>
	/// One horizontal path per curve index; keys[1] is read, so each curve needs at least two keys.
	/// </summary>
	public AnimationCurve[] positionCurveX;

	public int currentPositionCurve;
	public AnimationCurve positionCurveY;

	public float currentTimeX;
	public float currentTimeLimit;
	public float currentTimeY;
	public float randomYStart;

	public float randomXSpeed;
	public float randomYSpeed;

	public float maxTime;

	public float randomRotation;

	private float worldSpeed;

	void Start () {
		Init();
	}

	public void Init () {
		gameObject.GetComponent<SpriteRenderer>().sprite = WeatherParticles.instance.sprites[ColorManager.instance.currentSeason.num];
		// A random phase on the vertical curve and a random height within the camera's
		// orthographic size keep particles from moving in step.
		currentTimeY = Random.Range(0f, 7f);
		randomYStart = Random.Range(-1 * Camera.main.orthographicSize, Camera.main.orthographicSize);
		
		// The int overload yields whole degrees per second, 100 to 199.
		randomRotation = Random.Range(100, 200);
		
		maxTime = WeatherParticles.instance.maxXTime;
		worldSpeed = Mathf.Abs(WeatherParticles.instance.speed);
		currentPositionCurve = WeatherParticles.instance.currentPositionCurve;

		// Speed spreads 0.25 either side of the wind speed: worldSpeed 2 gives 1.75 to 2.25.
		randomXSpeed = Random.Range(worldSpeed - .25f, worldSpeed + .25f);
		randomYSpeed = Random.Range(.1f, worldSpeed / 2.0f);
		if (WeatherParticles.instance.windGoingRight) {
			// Rightward particles start up to (worldSpeed + 1) * 5 before zero: worldSpeed 2 gives
			// -15 to 0, which staggers their arrival.
			currentTimeX = Random.Range(-(worldSpeed + 1) * 5, 0f);
			currentTimeLimit = currentTimeX + 1;
		}
		else {
			currentTimeX = Random.Range(positionCurveX[currentPositionCurve].keys[1].time, positionCurveX[currentPositionCurve].keys[1].time + ((worldSpeed + 1) * 5));
			currentTimeLimit = currentTimeX - 1;
		}
	}

	void Update () {
		MoveParticles();
	}

	private void MoveParticles() {
		// Each time x time passes the limit, speeds and spin are re-rolled and the limit moves one
		// unit further in the travel direction.
		if (currentTimeX > currentTimeLimit && WeatherParticles.instance.windGoingRight) {
			
			randomXSpeed = Random.Range(worldSpeed - .25f, worldSpeed + .25f);
			randomYSpeed = Random.Range(.1f, worldSpeed / 3.0f);
			
			randomRotation = Random.Range(100, 200);
			currentTimeLimit++;
		}
		if (currentTimeX < currentTimeLimit && !WeatherParticles.instance.windGoingRight) {
		
			randomXSpeed = Random.Range(worldSpeed - .25f, worldSpeed + .25f);
			randomYSpeed = Random.Range(.1f, worldSpeed / 3.0f);
			
			randomRotation = Random.Range(100, 200);
			currentTimeLimit--;
		}
		
		// Reaching the wrap time respawns the particle at a new height, with a start time before
		// zero. The limit of 1 holds the next re-roll until x time passes 1.
		if (currentTimeX >= maxTime && WeatherParticles.instance.windGoingRight) {
			randomYStart = Random.Range(-1 * Camera.main.orthographicSize, Camera.main.orthographicSize);
			randomXSpeed = Random.Range(worldSpeed - .25f, worldSpeed + .25f);
			randomYSpeed = Random.Range(.1f, worldSpeed / 2.0f);
			
			randomRotation = Random.Range(100, 200);

			currentTimeX = Random.Range(-(worldSpeed + 1) * 5, 0f);
			randomXSpeed = Random.Range(worldSpeed - .25f, worldSpeed + .25f);
			currentTimeLimit = 1;
		}
		// Leftward particles wrap at zero and restart beyond keys[1], using the same spread as
		// Init.
		if (currentTimeX <= 0 && !WeatherParticles.instance.windGoingRight) {
			randomYStart = Random.Range(-1 * Camera.main.orthographicSize, Camera.main.orthographicSize);
			randomXSpeed = Random.Range(worldSpeed - .25f, worldSpeed + .25f);
			randomYSpeed = Random.Range(.1f, worldSpeed / 2.0f);
			
			randomRotation = Random.Range(100, 200);
			currentTimeX = Random.Range(positionCurveX[currentPositionCurve].keys[1].time, positionCurveX[currentPositionCurve].keys[1].time + ((worldSpeed + 1) * 5));
			currentTimeLimit = positionCurveX[currentPositionCurve].keys[1].time - 1;
		}	

		if (WeatherParticles.instance.windGoingRight) {
			currentTimeX += (Time.deltaTime * randomXSpeed);
		} else {
			currentTimeX -= (Time.deltaTime * randomXSpeed);
		}
		currentTimeY += (Time.deltaTime * randomYSpeed);
		transform.position = new Vector2(positionCurveX[currentPositionCurve].Evaluate(currentTimeX), positionCurveY.Evaluate(currentTimeY) + randomYStart);
		transform.Rotate(
			0,
			0,
			randomRotation * Time.deltaTime); 
	}
}
