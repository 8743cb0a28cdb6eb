using UnityEngine;

public class TintScript : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Needs "Base" and "Layer" children and a season set in ColorManager.
        transform.Find("Base").GetComponent<SpriteRenderer>().color = ColorManager.instance.GetSeason().color1;
        transform.Find("Layer").GetComponent<SpriteRenderer>().color = ColorManager.instance.GetSeason().color2;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
