/*
 * Creates four streamer effects at Start and tints each trail from colours by index; turnOn runs
 * them at rate 3 except one at 15.
 */
using UnityEngine;

public class Streamers : MonoBehaviour {
	
	public GameObject streamer;
	public Color[] colours;

	GameObject[] emitter = new GameObject[4];
	ParticleSystem[] mainEmitter = new ParticleSystem[4];
	ParticleSystem[] subEmitters = new ParticleSystem[4];
	int[] emitRate = new int[4];
	
	void Start() {
		for (int i = 0; i < 4; i++) {
			emitter[i] = Instantiate(streamer) as GameObject;
			mainEmitter[i] = emitter[i].GetComponentInChildren<ParticleSystem>();
			mainEmitter[i].emissionRate = 0;

			subEmitters[i] = emitter[i].transform.FindChild("Trail").GetComponent<ParticleSystem>();
			// colours needs at least four entries, since i runs to 3.
			subEmitters[i].startColor = colours[i];
		}
	}
	
	public void turnOn(int highRate) {
		for (int i = 0; i < 4; i++) {
			emitRate[i] = 3;

			// An index outside 0 to 3 leaves all four at 3.
			if(i == highRate){
				emitRate[i] = 15;
			}

			mainEmitter[i].emissionRate = emitRate[i];
		}
	}
	
	public void turnOff() {
		for (int i = 0; i < 4; i++) {
			mainEmitter[i].emissionRate = 0;
		}
	}
}
