using UnityEngine;

public class BlurScript : MonoBehaviour {
    public GameObject blur;
	// Use this for initialization
	void Start () {
        // Keeps the sprite's RGB and replaces only alpha, so the blur strength ranges from none to
        // half.
        Color blurtint = blur.GetComponent<SpriteRenderer>().color;
        blur.GetComponent<SpriteRenderer>().color = new Color(blurtint.r, blurtint.g, blurtint.b, Random.Range(0f, .5f));
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
